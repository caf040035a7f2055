/*
 * Turns a sprite into a pressable button. Update tests the mouse position against a screen
 * rectangle built around the sprite. A press inside swaps to texture2 when hasTexture is set and
 * grows the sprite with iTween. On release it restores texture1 and the scale, and raises
 * TouchDown_Click_Event if the pointer is still over the button. SetActive turns all this handling
 * on or off.
 */
using UnityEngine;


public class DialogButton : MonoBehaviour 
{		
	public Sprite texture1;
	public Sprite texture2;
	
	public event System.Action<GameObject> TouchDown_Click_Event;
	
	private bool isTouchDown;
	SpriteRenderer render;

	public bool hasTexture;
	float px, py;
	
	private bool isActive = true;
	
	void Start()
	{
		Screen.orientation = ScreenOrientation.Landscape;
		Utils.makeMultiresObject(transform);
		// The rest scale is captured after Utils.makeMultiresObject runs, and a press adds 0.05 to
		// it: 1.0 becomes 1.05.
		px = transform.localScale.x;
		py = transform.localScale.y;

		render = gameObject.GetComponent<SpriteRenderer>();
	}
	
	public void SetActive(bool s) 
	{
        isActive = s;
    }

    public bool GetActive() 
	{
        return isActive;
    }
	
	void Update()
	{ 
        if (isActive) 
		{

            // The mouse y is measured from the bottom, so it is flipped to match the rectangle: on
            // a 720-pixel screen, y 700 becomes 20.
            Vector2 inputPos = new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y);
			
			//Means its just touch
			if (Input.GetMouseButtonDown(0))
			{
                if (createRect().Contains(inputPos))
				{
                    isTouchDown = true;

                    if (hasTexture)
                    {
                        render.sprite = texture2;
                    }

                    iTween.ScaleTo(gameObject, iTween.Hash("x", px + 0.05f, "y", py + 0.05f, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
                }
            }
			
			//Means its touching
			if (Input.GetMouseButton(0))
			{
                // Holding outside the rectangle, or holding after a press that started elsewhere,
                // shrinks the button back to rest scale.
                if (createRect().Contains(inputPos) && isTouchDown)
				{
                    if (hasTexture)
                    {
                        render.sprite = texture2;
                    }
                    iTween.ScaleTo(gameObject, iTween.Hash("x", px + 0.05f, "y", py + 0.05f, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
                }
                else
                {
                    iTween.ScaleTo(gameObject, iTween.Hash("x", px, "y", py, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
                }
            }
			//Means its not touching anymore
			else if (Input.GetMouseButtonUp(0))
			{
                if (hasTexture)
                {
                    render.sprite = texture1;
                }

                if (isTouchDown)
				{
                    isTouchDown = false;

                    iTween.ScaleTo(gameObject, iTween.Hash("x", px, "y", py, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
                }

                // Fires whenever the release lands inside the rectangle and a handler is
                // registered.
                if (createRect().Contains(inputPos) && TouchDown_Click_Event != null)
				{
					//if so and TouchDown_Click_Event is not null, invoke the Action
                    //by calling this method we will invoke all the function registered with it
                    TouchDown_Click_Event(gameObject);
				}
			}
		}
	}
	
	Rect createRect()
	{
		// Centers a sprite-sized rectangle on the screen point: a center of (400, 300) with width
		// 100 on a 720-pixel screen gives left 350 and a center y of 420.
		return new Rect( (Camera.main.WorldToScreenPoint(transform.position).x - (Utils.getX (render.sprite.rect.width) / 2.0f)),
                                (Screen.height - Camera.main.WorldToScreenPoint (transform.position).y) - (Utils.getY (render.sprite.rect.height) / 2.0f),
                                (Utils.getX (render.sprite.rect.width)),
                                (Utils.getY (render.sprite.rect.height)));

    }
}
