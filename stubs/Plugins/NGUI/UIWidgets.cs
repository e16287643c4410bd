// Stand-in of NGUI (Tasharen, 3.x) widgets: the members src uses; they hold their values and report text/bar changes to the host screen.
using System.Globalization;
using UnityEngine;

/// <summary>Base of the drawable widgets: a colour whose alpha is the widget's alpha.</summary>
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    public string text
    {
        get { return mText; }
        set
        {
            mText = value;
            Engine.ReportUI(this, value);
        }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UISprite : UIWidget
{
}

public class UIPanel : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
    [SerializeField] float mValue;

    /// <summary>0..1, as NGUI clamps it.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            mValue = Mathf.Clamp01(value);
            Engine.ReportUI(this, mValue.ToString("0.00", CultureInfo.InvariantCulture));
        }
    }
}
