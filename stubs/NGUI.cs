// Stand-in for the NGUI plug-in's widgets: only what the game's scripts read and write. Nothing is
// drawn; a click reaches the scripts as the message OnClick, sent by the host.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UILabel : UIWidget {
	public string text = string.Empty;
}

public class UISlider : MonoBehaviour {
	/// <summary>The bar's fill, 0 to 1.</summary>
	public float value = 1f;
}
