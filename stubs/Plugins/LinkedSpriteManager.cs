// Stands in for the community "LinkedSpriteManager" quad batcher and its quad class (renamed Sprite2 here):
// one list of quads drawn with one material, each quad linked to a client GameObject whose transform position
// it follows, with its own size, UVs and colours. Nothing is drawn; the quads and their bounds are kept.
using System.Collections.Generic;
using UnityEngine;

public class LinkedSpriteManager : MonoBehaviour
{
	public Material material;
	// How many quads the real batcher allocates at a time; the list here grows on its own.
	public int allocBlockSize;
	// The box around every quad, as of the last UpdateBounds.
	public Bounds bounds;

	List<Sprite2> sprites = new List<Sprite2>();

	// A new white quad of no size that follows the client's transform.
	public Sprite2 AddSprite(GameObject client)
	{
		Sprite2 sprite = new Sprite2();
		sprite.manager = this;
		sprite.client = client;
		sprites.Add(sprite);
		return sprite;
	}

	public void RemoveSprite(Sprite2 sprite)
	{
		sprites.Remove(sprite);
	}

	// Moves each quad to its client's position and recomputes the bounds of all quads.
	public void UpdateBounds()
	{
		float minX = float.MaxValue, minY = float.MaxValue, minZ = float.MaxValue;
		float maxX = float.MinValue, maxY = float.MinValue, maxZ = float.MinValue;
		foreach (Sprite2 sprite in sprites) {
			if (sprite.client == null) continue;
			Vector3 position = sprite.client.transform.position;
			float halfX = Mathf.Abs(sprite.size.x) / 2f, halfY = Mathf.Abs(sprite.size.y) / 2f;
			minX = Mathf.Min(minX, position.x - halfX);
			maxX = Mathf.Max(maxX, position.x + halfX);
			minY = Mathf.Min(minY, position.y - halfY);
			maxY = Mathf.Max(maxY, position.y + halfY);
			minZ = Mathf.Min(minZ, position.z);
			maxZ = Mathf.Max(maxZ, position.z);
		}
		if (minX > maxX) bounds = new Bounds();
		else bounds = new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, (minZ + maxZ) / 2f), new Vector3(maxX - minX, maxY - minY, maxZ - minZ));
	}

	public int GetSpritesCount()
	{
		return sprites.Count;
	}

	// AddSprite makes no camera-facing quads, so there are none to count.
	public int GetBillboardSpritesCount()
	{
		return 0;
	}

	public void CleanUp()
	{
		sprites.Clear();
		bounds = new Bounds();
	}
}

public class Sprite2
{
	public LinkedSpriteManager manager;
	public Color color = Color.white;
	public Color colorTop = Color.white;
	public Color colorBottom = Color.white;

	internal GameObject client;
	internal Vector2 size;

	// UVs of the quad's lower-left corner and its extent in the texture; a negative extent flips it.
	public Vector2 lowerLeftUV { get; set; }
	public Vector2 uvDimensions { get; set; }

	// Unlinks the quad from its client and returns it to a white quad of no size.
	public void Clear()
	{
		client = null;
		size = Vector2.zero;
		lowerLeftUV = uvDimensions = Vector2.zero;
		color = colorTop = colorBottom = Color.white;
	}

	// One colour for all four corners.
	public void SetColor(Color c)
	{
		color = colorTop = colorBottom = c;
	}

	public void SetColorAlpha(float alpha)
	{
		color.a = colorTop.a = colorBottom.a = alpha;
	}

	// A gradient: the top corners' colour and the bottom corners'.
	public void SetColorTopBottom(Color top, Color bottom)
	{
		colorTop = top;
		colorBottom = bottom;
	}

	public void SetColorTopBottomAlpha(float topAlpha, float bottomAlpha)
	{
		colorTop.a = topAlpha;
		colorBottom.a = bottomAlpha;
	}

	public void SetSizeXY(float width, float height)
	{
		size = new Vector2(width, height);
	}
}
