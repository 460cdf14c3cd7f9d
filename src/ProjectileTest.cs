/*
 * Moves an object for lifeTime seconds along the forward direction it had at start, either in a
 * straight line or on a sine-shaped arc. With loop set, it then jumps back to its starting pose
 * and begins again; without it, the object stops.
 */
using UnityEngine;

public class ProjectileTest : MonoBehaviour {
	
	/// <summary>
	/// This is the degrees-to-radians factor, equal to PI / 180.
	/// </summary>
	public const float Deg2Rad = (Mathf.PI * 2) / 360; 

	public float lifeTime = 1f;

	private Vector3 startPosition = Vector3.zero; 
	private Vector3 forward = Vector3.zero;
	private Vector3 up = Vector3.zero;

	public float speed = 1;

	public bool parabola;
	public float parabolaUpTime = 0.5f;
	public float parabolaSpeed = 1;
	private float time = 0;
	private float maxHeight = 0;

	public bool loop;


	private void Start () {

		this.forward = this.transform.forward;
		this.up = this.transform.up;
		this.startPosition = this.transform.position;

		if ( this.parabola )
		{
			startPosition = this.transform.position;

			// This is the arc's peak height above the start. For example, an up time of 0.5 and a
			// speed of 2 give 2 units.
			maxHeight = parabolaUpTime * parabolaSpeed;
		}

	}
	
	private void Update () {
	
		if ( time >= this.lifeTime )
		{
			if ( this.loop )
			{
				this.transform.position = this.startPosition;

				this.transform.forward 	= this.forward;
				this.transform.up 		= this.up;

				time = 0;
			}
			else return;
		}

		if ( this.parabola )
		{
			Vector3 oppos = this.transform.position; 
			Vector3 pos = new Vector3( this.transform.position.x, this.transform.position.y, this.transform.position.z ); 

			pos = this.startPosition + this.forward * this.speed * time;

			// t runs from 0 to 1 over lifeTime, so the sine of t × 180 degrees rises to 1 at
			// mid-life and falls back to 0. At t = 0.5 the height is startPosition.y + maxHeight.
			float t = time * 1 / lifeTime;

			pos.y = startPosition.y + maxHeight * Mathf.Sin( t * Deg2Rad * 180 );


			this.transform.position = pos;
			// Facing along the last step tilts the object with the arc. The check skips
			// zero-length steps, which would give no direction.
			if( pos != oppos )
				this.transform.forward 	= (pos - oppos).normalized;
		
			this.time += Time.deltaTime;
			
		}
		else
		{
			// Straight motion uses the stored start direction, so any rotation made since Start
			// does not change the path.
			this.transform.position = this.transform.position + this.forward * this.speed * Time.deltaTime;
			
			this.time += Time.deltaTime;
		}

	}
}
