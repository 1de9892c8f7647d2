// Stand-in for NGUI's widgets: only the members that the scripts use. Nothing is drawn.
using UnityEngine;

public class UITexture : MonoBehaviour
{
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}
