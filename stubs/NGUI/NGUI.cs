// Small stand-in for NGUI, the UI package: the widgets that the game writes to. NGUI's camera sends OnPress(bool) and OnClick() to the buttons; the host does that with SendMessage.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}
