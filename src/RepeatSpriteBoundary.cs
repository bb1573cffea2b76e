/*
 * Turns a sprite's transform scale into a grid of unscaled sprite copies, so the texture tiles
 * instead of stretching. RendererExtensions adds a camera frustum visibility test for any
 * renderer.
 */
using UnityEngine;

public static class RendererExtensions
{
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        // Returns true when any part of the renderer's world bounds lies inside the camera
        // frustum.
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
    }
}


[RequireComponent(typeof(SpriteRenderer))]
public class RepeatSpriteBoundary : MonoBehaviour {
	SpriteRenderer sprite;

	int parentSpriteLayer;
	public  bool isPivotCenter = true;
	
	void Awake () {
		Vector3 sPos = transform.position;
		
		sprite = GetComponent<SpriteRenderer>();
		
		// Dividing the bounds by the scale gives the size of one unscaled tile. Its width is the
		// step on x and its height the step on y.
		Vector2 size = new Vector2(sprite.bounds.size.x/transform.localScale.x, sprite.bounds.size.y/transform.localScale.y);
		
		// An unscaled template created at the scene root. Clones copy its sprite and sort order.
		GameObject origin = new GameObject();
		origin.name= "org";
		SpriteRenderer originSprite = origin.AddComponent<SpriteRenderer>();
		origin.transform.position = transform.position;
		originSprite.sprite= sprite.sprite;
		originSprite.sortingOrder = sprite.sortingOrder;
		parentSpriteLayer = sprite.sortingLayerID;
		
		//pivot가 center일 경우 오브젡트의 시작점 보정
		if(isPivotCenter){
			// Moves the start to the first tile's centre. For example, with width 1 and scale 3,
			// the bounds are 3 and sPos.x grows by 1.5 - 0.5 = 1.
			sPos.x = sPos.x+(sprite.bounds.size.x/2)-(size.x/2);
			sPos.y = sPos.y+(sprite.bounds.size.y/2)-(size.y/2);
		}
		

		// The tile count is the rounded scale. 2.6 gives 3 tiles, and a scale below 0.5 gives
		// none.
		int cntX = (int)Mathf.Round(transform.localScale.x);
		int cntY = (int)Mathf.Round(transform.localScale.y);
		
		
		for(int i=0; i<cntX; i++){
			for(int j=0; j<cntY; j++){
				GameObject clone = Instantiate(origin);
				clone.transform.position = sPos-new Vector3(i*size.x,j*size.y,0);
				// Parenting keeps the world position and world scale, so each clone stays at one
				// tile's size under the scaled parent.
				clone.transform.parent = transform;
				clone.name="child-"+i+"-"+j;
				clone.GetComponent<SpriteRenderer>().sortingLayerID =parentSpriteLayer;
			}	
		}
		
		
		origin.transform.parent  = transform;
		// Only the tiles draw, and the template is then destroyed.
		sprite.enabled = false;
		
		Destroy(origin);

	}
}
