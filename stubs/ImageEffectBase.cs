// Stand-in for the image-effect base of Unity's standard assets: the shader set in the Inspector and
// the material made from it, public so the host can see what an effect set.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour {
	public Shader shader;
	private Material m_Material;

	public Material material {
		get {
			if (m_Material == null) {
				m_Material = new Material(shader);
			}
			return m_Material;
		}
	}
}
