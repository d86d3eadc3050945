/*
 * Base inventory item. Start looks up the localized name and description from id and loads
 * placeholder textures when no icon or image is assigned. Quantity changes through AddQuantity,
 * which can show a pickup message, and SubstractQuantity. Subclasses override Use and the audio
 * hooks. Pick sets a flag that Update turns into activating objetoActivar. While the item is
 * visible and uses the Custom/ddUVOffsetRegion shader, Update sweeps a band across its material.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this from the language table, so a value set here would not last.
    /// </summary>
    [HideInInspector]
    public string name;
    public string id = "1";
    private string description;
    public Texture2D image;
    public Texture2D imageIcon;
    public bool stackable = false;
    private AudioClip audioPickItem;
    public bool activarObjetoAlRecoger = false;
    /// <summary>
    /// After Pick, Update keeps this object active; before Pick, Update keeps it inactive.
    /// </summary>
    [HideIfNotSet("activarObjetoAlRecoger")]
    public GameObject objetoActivar;

    [HideInInspector]
    public int quantity = 1;
    public bool usarDesdeInventario = true;
    private bool activadoObjeto = false;
    private float HideMaterialShaderPos1;
    public float grosorEfectoMaterial = 30;

    void Start()
    {
        name = Language.Instance.Func("item-name", id);
        description = name + ":\n" + Language.Instance.Func("item-description", id);

        if (imageIcon == null)
            imageIcon = Resources.LoadAssetAtPath<Texture2D>("Assets/Texture/0_GUI/ItemIcons/Missing_Icon.png");

        if (image == null)
            image = Resources.LoadAssetAtPath<Texture2D>("Assets/Texture/0_GUI/ItemImg/Missing_Image.png");
    }

    /// <summary>
    /// Each call with showTextItem adds a new ShowText to the main camera. For example, picking up
    /// 2 while holding 3 shows the name followed by x2 (5).
    /// </summary>
    public virtual void AddQuantity(int quant, bool showTextItem, bool randomQ = false)
    {
        quantity += quant;

        if (showTextItem)
        {
            ShowText showtext = GameObject.FindGameObjectWithTag("MainCamera").AddComponent<ShowText>();

            showtext.title = Language.Instance.Func("conf", "Recogido ") + name + " x" + quant + " (" + quantity + ")";
            showtext.timeAppear = Time.time;
        }
    }

    /// <summary>
    /// Only the value before subtracting is checked. At 0 or below nothing changes, but 1 minus 3
    /// gives -2.
    /// </summary>
    public void SubstractQuantity(int cantidad = 1)
    {
        if (quantity > 0)
            quantity -= cantidad;
    }

    public int GetQuantity()
    {
        return quantity;
    }

    public virtual bool Use()
    {
        return false;
    }

    public virtual int GetRoom()
    {
        return -1;
    }

    public virtual AudioClip GetAudio()
    {
        return null;
    }

    public virtual AudioClip GetAudioPick()
    {
        return audioPickItem;
    }

    public virtual string GetDescription()
    {
        return description;
    }

    public virtual bool IsCollectable()
    {
        return false;
    }

    /// <summary>
    /// This only sets the flag, and in this class nothing sets it back to false; the activation
    /// itself happens in Update.
    /// </summary>
    public virtual void Pick()
    {
        if (activarObjetoAlRecoger)
        {
            activadoObjeto = true;
        }
    }

    void Update()
    {
        // objetoActivar is kept in step with the flag each frame: it is forced inactive before
        // Pick and forced active after it.
        if (activadoObjeto && objetoActivar != null && !objetoActivar.activeSelf)
        {
            objetoActivar.SetActive(true);
        }
        else if (objetoActivar != null && !activadoObjeto && objetoActivar.activeSelf)
        {
            objetoActivar.SetActive(false);
        }

        if (renderer == null)
            return;
        if (renderer.isVisible == false)
            return;
        // Items with any other shader skip the sweep, and their materials are left untouched.
        if (renderer.material.shader != Shader.Find("Custom/ddUVOffsetRegion"))
            return;

        // Mostrar
        if (HideMaterialShaderPos1 > 400)
            HideMaterialShaderPos1 = -grosorEfectoMaterial;
        // The position climbs 200 units a second and restarts at -grosorEfectoMaterial once past
        // 400. With the default of 30, one cycle spans about 430 units, or about 2.15 seconds.
        HideMaterialShaderPos1 += Time.deltaTime * 200.0f;
        // Values are written only while the position is below 120; for the rest of the cycle the
        // material keeps its last values.
        if (HideMaterialShaderPos1 < 120)
        {
            // _DisplayRegion falls linearly from 2 at position 0 to 0 at 120, so at position 60 it
            // is 1. The band runs from the position up to the position plus grosorEfectoMaterial.
            renderer.material.SetFloat("_DisplayRegion", 2 - (HideMaterialShaderPos1 / 120) * 2);
            renderer.material.SetFloat("_RectMinY", HideMaterialShaderPos1);
            renderer.material.SetFloat("_RectMaxY", HideMaterialShaderPos1 + grosorEfectoMaterial);

            foreach (Transform child in GetComponentsInChildren<Transform>())
            {
                // Only the first child named Zippo_tapa gets its own fade, which runs from 0.5
                // down to -0.1 at position 120.
                if (child.name == "Zippo_tapa")
                {
                    child.renderer.material.SetFloat("_DisplayRegion", 0.5f - (HideMaterialShaderPos1 / 200));
                    child.renderer.material.SetFloat("_RectMinY", HideMaterialShaderPos1);
                    child.renderer.material.SetFloat("_RectMaxY", HideMaterialShaderPos1 + grosorEfectoMaterial);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The same shader check as in Update decides whether to act; zeroing the three properties
    /// clears any band still set when the application exits.
    /// </summary>
    void OnApplicationQuit()
    {
        if (renderer == null)
            return;
        if (renderer.material.shader != Shader.Find("Custom/ddUVOffsetRegion"))
            return;

        renderer.material.SetFloat("_DisplayRegion", 0.0f);
        renderer.material.SetFloat("_RectMinY", 0.0f);
        renderer.material.SetFloat("_RectMaxY", 0.0f);
    }
}
