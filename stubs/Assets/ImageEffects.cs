// Stand-ins for the Standard Assets camera image effects, as this game changed them (the "...2" fields
// and redChannel2). Drawing them is the renderer's part: here each keeps the values the game sets.
using UnityEngine;

public class Bloom : MonoBehaviour {
	public float bloomIntensity = 0.5f;
	public float bloomIntensity2 = 0.0f;
	public float bloomThreshhold = 0.5f;
}

public class BloomAndLensFlares : MonoBehaviour {
	public float bloomIntensity = 1.0f;
	public float bloomIntensity2 = 0.0f;
}

public class BlurEffect : MonoBehaviour {
}

public class ColorCorrectionCurves : MonoBehaviour {
	public float saturation = 1.0f;
	public float saturation2 = 0.0f;
	public float redChannel2 = 0.0f;
}

public class ContrastEnhance : MonoBehaviour {
	public float intensity = 0.5f;
	public float intensity2 = 0.0f;
}

public class GlobalFog : MonoBehaviour {
	public Shader fogShader;
	public float globalDensity = 1.0f;
	public Color globalFogColor = Color.gray;
	public float height = 0.0f;
	public float heightScale = 100.0f;
	public float startDistance = 200.0f;
}

public class MotionBlur : MonoBehaviour {
	public float blurAmount = 0.8f;
}

public class NoiseAndGrain : MonoBehaviour {
	public float intensityMultiplier = 0.25f;
}

public class Tonemapping : MonoBehaviour {
	public float exposureAdjustment = 1.5f;
	public float exposureAdjustment2 = 0.0f;
}

public class TwirlEffect : MonoBehaviour {
	public float angle = 50.0f;
}

public class Vignetting : MonoBehaviour {
	public float chromaticAberration = 0.2f;
	public float chromaticAberration2 = 0.0f;
}
