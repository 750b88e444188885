// Stand-in for NGUI's UIBasicSprite, UISprite, UITexture and UIAtlas (sprites keep their atlas and name, textures their texture).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	[SerializeField] protected Type mType = Type.Simple;

	public virtual Type type { get { return mType; } set { mType = value; } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;

	public Texture mainTexture { get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); } set { mTexture = value; } }
	public Material material { get { return mMat; } set { mMat = value; } }
	public Shader shader { get { return mShader != null ? mShader : (mMat != null ? mMat.shader : null); } set { mShader = value; } }

	// A texture's natural size is its pixel size.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex != null && mType == Type.Simple)
		{
			width = tex.width;
			height = tex.height;
		}
	}
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;

	// A blank atlas gets a blank material, as an atlas asset always has one.
	public Material spriteMaterial
	{
		get { if (material == null) material = new Material(Shader.Find("Unlit/Transparent Colored")); return material; }
		set { material = value; }
	}

	// Sprites read the atlas when drawn; the stand-in draws nothing, so there is nothing to refresh.
	public void MarkAsChanged() { }
}
