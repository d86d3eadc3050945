/*
 * Crafting material whose pickup either adds a fixed amount or rolls one from a curve. Either way,
 * it can show a pickup line through a ShowText component added to the main camera.
 */
using UnityEngine;

public class collectableItem : Item
{
	public AudioClip audioPick;
	public bool random;
	public AnimationCurve aleatoriedad = new AnimationCurve(new Keyframe(0,0), new Keyframe(1, 0));
	public float maxQuantity=10;
	public float minQuantity=5;


	public override AudioClip GetAudioPick(){
		return audioPick;
	}

	public override void AddQuantity(int quant, bool showTextItem, bool randomQ = false){
		if(!randomQ){
			quantity+=quant;
			if(showTextItem){
				ShowText showt=GameObject.FindGameObjectWithTag("MainCamera").AddComponent<ShowText>();
				showt.title=Language.Instance.Func("conf", "Recogido ")+name+" x"+quant+" ("+quantity+")";
				showt.timeAppear=Time.time;
			}
		}else{
			float val= Random.value;
			float alea=aleatoriedad.Evaluate(val);
			// A uniform roll goes through the curve and is scaled into min..max, then rounded.
			// With the defaults (min 5, max 10, a curve that is 0 everywhere), alea is 0, so every
			// roll gives 5.
			int random_result=Mathf.RoundToInt(this.minQuantity+(alea*(this.maxQuantity-this.minQuantity)));
			quantity+=random_result;
			if(showTextItem){
				// The middle value inside the --- markers falls from 1.0 at minQuantity to 0.5 at
				// maxQuantity. With 5..10, a roll of 5 gives 0.5+1*0.5=1, 7.5 gives 0.75 and 10
				// gives 0.5.
				float colorNumber=0.5f+((Mathf.Abs(100.0f/(maxQuantity-minQuantity)*(random_result-minQuantity)/100.0f-1.0f))*0.5f);
				ShowText showt=GameObject.FindGameObjectWithTag("MainCamera").AddComponent<ShowText>();
				showt.title=Language.Instance.Func("conf", "Recogido ")+name+" ---1,"+colorNumber+",0.216--- x"+random_result+" ---1,1,1--- ("+quantity+")";
				showt.timeAppear=Time.time;
			}
		}
	}
	public override bool IsCollectable(){
		return true;
	}
	public override string GetDescription(){
		return Language.Instance.Func("conf", "Un objeto de crafteo.");
	}
}
