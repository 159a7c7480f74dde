// Stand-in for Unity's UI (UnityEngine.UI) and Canvas: components that keep what is set on them.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		[SerializeField] Material m_Material;

		/// <summary>
		/// Unlike Unity, which returns the default material when none is set, this stub creates a
		/// new Material and keeps it.
		/// </summary>
		public virtual Material material { get { return m_Material ??= new Material(); } set { m_Material = value; } }
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Shadow : Behaviour
	{
		[SerializeField] Color m_EffectColor = new Color(0, 0, 0, 0.5f);

		public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
	}

	public class Outline : Shadow
	{
	}

	public class CanvasScaler : Behaviour
	{
		[SerializeField] float m_ScaleFactor = 1;

		public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }
	}
}
