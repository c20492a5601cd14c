using UnityEngine;

/// <summary>
/// Virtual thumbstick that turns one tracked touch into X/Y axes. Positions are screen pixels from
/// Touch.position.
/// </summary>
public class GBDpad : MonoBehaviour
{
	/// <summary>
	/// Reference height for scaling pixel sizes when the screen density is unknown.
	/// </summary>
	public float BaseScreenHeight = 768f;
	public bool Separate_X_Y_Deadzone;
	public bool autoScaleInputArea;
	public bool Dynamic = true;
	public bool ActiveOutsideRegion = true;
	public bool PlayToBorder = true;
	public bool ContinueTouchOutsideInputArea = true;
	public bool DragStartPosition = true;
	public bool instantZeroToOneMovement = true;

	public Rect InputArea = new Rect(0, 0, 400, 400);
	public Rect MinScaledInputArea = new Rect( 0, 0, 100, 100 );

	public float DeadZoneRadius = 5;
	public float DeadZoneRadius_CM = 0.2f;
	public float MinScaledDeadZoneRadius = 5f;

	public float OuterDeadZoneRadius = 10;
	public float OuterDeadZoneRadius_CM = 0.5f;
	public float MinScaledOuterDeadZoneRadius = 10f;


	public float RegionRadius = 40;
	public float RegionRadius_CM = 1f;
    public float MinScaledRegionRadius = 25f;

	private int currentFingerId = -1;
	[SerializeField] private Vector2 axes = Vector2.zero;
	private Vector3 startPosition;
	private Vector3 currentPosition;
	private bool didLeaveDeadZoneX;
	private bool didLeaveDeadZoneY;

	private float dpi;


	public float X { get { return axes.x; } }
	public float Y { get { return axes.y; } }
	public Vector2 Axes { get { return axes; } }

	public bool Enabled {
		get { return this.enabled; }
		set {
			this.enabled = value;
			Reset();
		}
	}
	
	void Start()
	{
		dpi = Screen.dpi;
		// Screen.dpi is 0 when the platform cannot report it; in that case sizes are scaled by
		// screen height instead.
		if( dpi > 0 )
		{
			float f = this.DeadZoneRadius_CM;
			// Centimetres to inches. E.g. 1 cm at 320 dpi gives 1/2.54 * 320 = about 126 px, never
			// below the minimum.
			float r = f / 2.54f;
			this.DeadZoneRadius = Mathf.Max( ( r * dpi ), this.MinScaledDeadZoneRadius );
			
			f = this.OuterDeadZoneRadius_CM;
			r = f / 2.54f;
			this.OuterDeadZoneRadius = Mathf.Max( ( r * dpi ), this.MinScaledOuterDeadZoneRadius );

			f = this.RegionRadius_CM;
			r = f / 2.54f;
			this.RegionRadius = Mathf.Max( ( r * dpi ), this.MinScaledRegionRadius );
		}
		else
		{
			// E.g. a 1536-pixel-tall screen with base 768 gives f = 2, doubling the pixel sizes.
			float f = (float)Screen.height / (float)this.BaseScreenHeight;

			if( this.autoScaleInputArea == true )
			{
				// The input area is scaled only on this branch, never on the dpi branch.
				this.InputArea.x = Mathf.Max( this.InputArea.x * f, this.MinScaledInputArea.x );
				this.InputArea.y = Mathf.Max( this.InputArea.y * f, this.MinScaledInputArea.y );
				this.InputArea.width = Mathf.Max( this.InputArea.width * f, this.MinScaledInputArea.width );
				this.InputArea.height = Mathf.Max( this.InputArea.height * f, this.MinScaledInputArea.height );
			}

			this.DeadZoneRadius = Mathf.Max( this.DeadZoneRadius * f, this.MinScaledDeadZoneRadius );
			this.OuterDeadZoneRadius = Mathf.Max( this.OuterDeadZoneRadius * f, this.MinScaledOuterDeadZoneRadius );
			this.RegionRadius = Mathf.Max( this.RegionRadius * f, this.MinScaledRegionRadius );
		}
	}


	// Reset to zero -- defaults untouch
	public void Reset()
	{
		currentFingerId = -1;
		startPosition = Vector3.zero;
		currentPosition = Vector3.zero;
		axes = Vector2.zero; // Joystick neutral
		didLeaveDeadZoneX = false;
		didLeaveDeadZoneY = false;
	}



	// MAIN UPDATE - Updates axes variables from the tracked touch
	void Update()
	{
		//------------------
		// Record finger position
		//------------------
		bool trackingFinger = currentFingerId >= 0;
		if( trackingFinger )
		{
			bool foundFinger = false;
			for( int i = 0; i < Input.touchCount; i++ )
			{
				Touch touch = Input.GetTouch( i );
				if( touch.fingerId == currentFingerId )
				{
					// Began and Ended phases are not accepted here; an Ended or Canceled touch
					// ends tracking below.
					if( touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary )
					{
						// Finger down
						UpdateTouch( touch.position );
						foundFinger = true;  // Keep tracking
					}
					break;
				}
			}
			// If we didn't get a matching finger, then we must have ended it.
			if( !foundFinger )
			{
				// Snaps back to the start point so the axes return to neutral on the same update.
				currentPosition.x = startPosition.x;
				currentPosition.y = startPosition.y;
				currentFingerId = -1;
			}
		}
		else
		{
			Vector2 inputAreaLimits = new Vector2( InputArea.x + InputArea.width, InputArea.y + InputArea.height );
			for( int i = 0; i < Input.touchCount; i++ )
			{
				Touch touch = Input.GetTouch( i );
				if( touch.phase == TouchPhase.Began )
				{
					// Only the first new touch inside the input area is taken; later ones in the
					// same frame are ignored.
					if( StartTouch( touch.position, touch.fingerId, inputAreaLimits ) )
					{
						break; // got it!
					}
				}
			}
		}

		//------------------
		// Handle the case that we're following the finger with our start position based on previous input location.
		//------------------
		Vector2 vToFinger = (Vector2)(currentPosition - startPosition);
		if( DragStartPosition )
		{
			// Each axis is clamped separately, so the start point trails the finger within a
			// square of half-side RegionRadius.
			if( vToFinger.x > RegionRadius )
			{
				startPosition.x = currentPosition.x - RegionRadius;
			}
			else if( vToFinger.x < -RegionRadius )
			{
				startPosition.x = currentPosition.x + RegionRadius;
			}
			if( vToFinger.y > RegionRadius )
			{
				startPosition.y = currentPosition.y - RegionRadius;
			}
			else if( vToFinger.y < -RegionRadius )
			{
				startPosition.y = currentPosition.y + RegionRadius;
			}
			vToFinger = (Vector2)(currentPosition - startPosition);
		}

		//------------------
		// Final filtering step
		//------------------
		if( Separate_X_Y_Deadzone )
		{
			bool didFilterX = false;
			bool didFilterY = false;
			// Magnitude is clamped first, so each axis result stays in -1..1.
			vToFinger = Vector2.ClampMagnitude( vToFinger, RegionRadius );
			// && binds before ||, so the axis is zeroed while inside the inner dead zone before
			// either axis has left it, or while inside the outer zone with the other axis beyond
			// it.
			if( !didLeaveDeadZoneX && Mathf.Abs( vToFinger.x ) < DeadZoneRadius || ( Mathf.Abs( vToFinger.x ) < OuterDeadZoneRadius && Mathf.Abs( vToFinger.y ) >= OuterDeadZoneRadius ) )
			{
				axes.x = 0;
			}
			else
			{
				didFilterX = true;
				if( !didLeaveDeadZoneY )
				{
					// Only update didLeave if neither have left DZ
					didLeaveDeadZoneX = true;
				}
				axes.x = vToFinger.x / RegionRadius;
			}
			if( !didLeaveDeadZoneY && Mathf.Abs( vToFinger.y ) < DeadZoneRadius || ( Mathf.Abs( vToFinger.y ) < OuterDeadZoneRadius && Mathf.Abs( vToFinger.x ) >= OuterDeadZoneRadius ) )
			{
				axes.y = 0;
			}
			else
			{
				didFilterY = true;
				if( !didLeaveDeadZoneX )
				{
					// Only update didLeave if neither have left DZ
					didLeaveDeadZoneY = true;
				}
				axes.y = vToFinger.y / RegionRadius;
			}
			// Once both axes pass, the latches are cleared so the next small movement is judged
			// again.
			if( didFilterX && didFilterY )
			{
				didLeaveDeadZoneX = false;
				didLeaveDeadZoneY = false;
			}
		}
		else
		{
			// Radial dead zone: e.g. radius 5 with an offset of (3,3) gives about 4.24, so the
			// axes stay 0.
			if( vToFinger.sqrMagnitude < DeadZoneRadius * DeadZoneRadius )
			{
				axes = Vector3.zero;
			}
			else
			{
				vToFinger = Vector2.ClampMagnitude( vToFinger, RegionRadius );
				// Dividing by RegionRadius maps the clamped offset to -1..1.
				axes.x = vToFinger.x / RegionRadius;
				axes.y = vToFinger.y / RegionRadius;
			}
		}

		// (Optionally) make length 1 from everything outside deadzone, so that the character can instantly start moving in this direction.
		// Example: Without this option, if you have a long radius, have just touched the control stick and you'd like to quickly run in a north-east direction, it'd be imprecise to the player.
		// This should ideally be applied if the radius of your stick is 50pixels or larger (cause that's where the strictness of the precision is starting to be an issue)
		if( instantZeroToOneMovement ) 
		{
			// Normalize leaves a zero vector as zero, so the dead zone still gives neutral.
			axes.Normalize();
		}
	}


	bool StartTouch( Vector2 pos, int fingerId, Vector2 inputAreaLimits )
	{
		// Bounds are inclusive on all four edges, the same as in UpdateTouch.
		if( pos.x < InputArea.x || pos.x > inputAreaLimits.x || pos.y < InputArea.y || pos.y > inputAreaLimits.y )
		{
			return false; // disqualified
		}
		if( Dynamic )
		{
			if( PlayToBorder )
			{
				startPosition.x = pos.x;
				startPosition.y = pos.y;
			}
			else
			{
				// Keeps the whole stick circle on screen by moving its centre at least
				// RegionRadius from each edge.
				startPosition.x = Mathf.Clamp( pos.x, RegionRadius, Screen.width - RegionRadius );
				startPosition.y = Mathf.Clamp( pos.y, RegionRadius, Screen.height - RegionRadius );
			}
		}
		else
		{
			// A non-dynamic stick keeps its last start position, which after Reset is the screen
			// origin.
			if(!ActiveOutsideRegion && GBUtils.SqrDistance(startPosition, pos) > RegionRadius*RegionRadius)
			{
                return false;
			}
		}
		
		currentFingerId = fingerId;
		currentPosition.x = pos.x;
		currentPosition.y = pos.y;
		didLeaveDeadZoneX = false;
		// Dead-zone latches restart with each new touch.
		didLeaveDeadZoneY = false;
		
		return true;
	}

	void UpdateTouch( Vector2 pos )
	{
		if( ContinueTouchOutsideInputArea ||
			( pos.x >= InputArea.x && pos.x <= InputArea.x + InputArea.width && pos.y >= InputArea.y && pos.y <= InputArea.y + InputArea.height ) )
		{
			//Track path of thumb until outside of region circle.
			if( !Dynamic || this.ActiveOutsideRegion || GBUtils.SqrDistance(startPosition, pos) < RegionRadius*RegionRadius )
			{
				currentPosition.x = pos.x;
				currentPosition.y = pos.y;
			}
		}

	}


}
