// Stand-in for NGUI (Tasharen Entertainment's UI library): widgets and panels that hold their values (nothing is drawn).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { Center, Bottom }

	public Pivot pivot = Pivot.Center;
	public int width = 100;
	public int height = 100;
	public int depth;
	public Color color = Color.white;
	Material mMaterial;
	Texture mTexture;

	public override float alpha { get { return color.a; } set { color.a = value; } }
	public virtual Material material { get { return mMaterial; } set { mMaterial = value; } }
	/// <summary>
	/// This stub keeps any texture set on a widget, ahead of the material's. In NGUI the base
	/// UIWidget mainTexture setter throws.
	/// </summary>
	public virtual Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (material != null ? material.mainTexture : null); }
		set { mTexture = value; }
	}

	/// <summary>Takes the size of the texture.</summary>
	public virtual void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex == null) return;
		width = tex.width;
		height = tex.height;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
}

public class UIPanel : UIRect
{
	public int startingRenderQueue = 3000;
	public int sortingOrder;
	public override float alpha { get; set; } = 1f;
}

public class UISlider : MonoBehaviour
{
	float mValue;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
}
