/*
 * Moves the player by relative touch drags, scaled by the saved touch sensitivity. Any trigger
 * contact is reported to the _GM object as a "Die" message. Each Moved phase shifts the player by
 * the finger's world movement since the previous event, times speed. An axis is rejected when the
 * new position would leave the screen. A separate mouse branch snaps the player to the cursor when
 * isAndroid is false. The position fields are static and shared by every instance.
 */
using UnityEngine;

public class PlayerTouchController : MonoBehaviour {
	private const int MoveX =0;
	private const int MoveY =1;
	private const int MoveXY =2;
	
	public GameObject GM;
	
	private bool isDrag;
	
	private static Vector3 preTouchPoint;
	private static Vector3 touchPoint;
	private static Vector3 playerPosition;
	private static Vector3 playerScreenPoint ;
	
	private float screenRealWidth;
	private float screenRealHeight;
	
	private bool isMouseDrag;
	
	private float deltaX;
	private float deltaY;
	
	private float speed = 1.9f;
	
	private bool isAndroid = true;

	private int moveType =MoveXY;
	// Use this for initialization
	void Start () {
		this.GM  = GameObject.Find("_GM");
		screenRealHeight  = Camera.main.pixelHeight;
		screenRealWidth =  Camera.main.pixelWidth;
		
		// Sensitivity 0.5 keeps speed at 1.9 and 1.0 doubles it to 3.8. A value of 0.2 would give
		// 0.76, which is raised to the 0.9 floor.
		speed = speed*(PlayerPrefs.GetFloat("touch",0.5f)/0.5f);
		if(speed<0.9f){
			speed =0.9f;
		}
	}
	
	/// <summary>
	/// Any trigger collider counts, whatever object it belongs to.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other ){
		GM.SendMessage("Die");
	}
	
	/// <summary>
	/// Lets outside callers cancel a drag in progress, so the next Moved phase is ignored until a
	/// new Began.
	/// </summary>
	public void TouchEnd(){
		isMouseDrag =false;
		isDrag =false;
	}
	// Update is called once per frame
	void Update () {
		// While time is paused, touch and mouse input are ignored entirely.
		if(Time.timeScale ==0){
			return;
		}
		if(Input.touchCount>0){
			TouchMove(Input.GetTouch(0));
		}
		
		if(Input.GetMouseButtonDown(0)){
			isMouseDrag = true;
			
		}
		if(Input.GetMouseButtonUp(0)){
			isMouseDrag =false;
		}
		
		
		if(isMouseDrag && (!isAndroid)){
			
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector3 pos = transform.position;
			
			if(moveType== MoveX){
				pos.x  =mousePosition.x;
			}else if(moveType == MoveY){
				pos.y = mousePosition.y;
				
			}else if(moveType == MoveXY){
				pos.x = mousePosition.x;
				pos.y =mousePosition.y;
			}
			
			transform.position = pos;
		}
		
		
		
		
	}
	void TouchMove(Touch touch){
		touchPoint = Camera.main.ScreenToWorldPoint(touch.position);
		
		switch(touch.phase){
		case TouchPhase.Began:
			isDrag = true;
			preTouchPoint = touchPoint;
			break;
		case TouchPhase.Moved:
			if(isDrag){
				// The delta is previous minus current and is then subtracted, so the player
				// follows the finger. For example, a finger moving from x=1 to x=1.5 at speed 1.9
				// gives deltaX -0.95, and the player moves +0.95.
				deltaX = (preTouchPoint.x - touchPoint.x)*speed;
				deltaY = (preTouchPoint.y - touchPoint.y)*speed;
				
				playerPosition = this.transform.position;
				playerPosition.x =playerPosition.x - deltaX;
				playerPosition.y =playerPosition.y - deltaY;
				
				// The check is in pixels against the camera size captured in Start.
				playerScreenPoint = Camera.main.WorldToScreenPoint(playerPosition);
				
				// Each axis is reverted on its own, so the player can still slide along an edge.
				// moveType also locks one axis.
				if(playerScreenPoint.x < 0 || playerScreenPoint.x > screenRealWidth || moveType == MoveY){
					playerPosition.x = transform.position.x;
				}
				if(playerScreenPoint.y < 0 || playerScreenPoint.y > screenRealHeight || moveType == MoveX){
					playerPosition.y = transform.position.y;
				}
				transform.position = playerPosition;
				// The reference point advances only after a move, so each step uses the distance
				// since the last Moved event.
				preTouchPoint = touchPoint;
				
			}
			break;
		case TouchPhase.Ended: 
			isDrag = false;
			break;
		}
		
	}
}
