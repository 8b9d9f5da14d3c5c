/*
 * Declares fields for scaling GUI elements against a 1024 by 768 reference size; only scaleMain is
 * public.
 */
using UnityEngine;

public class GuiScaler : MonoBehaviour
{
    //Declarations
    UnityEngine.GUITexture[] allGuiTextures;
    UnityEngine.GUIText[] allGuiText;
    UnityEngine.RectTransform[] allRectTransform;
    float x = 1024, y = 768, x1, y1;
    public float scaleMain;
    float scaleX;
    float scaleY;

    void Start()
    {
    }
}
