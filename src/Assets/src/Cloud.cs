/*
 * Drifts this object left at half a unit per second, then jumps it back to the right, looping
 * between bounds set once in Start.
 */
using UnityEngine;

[System.Serializable]
public class Cloud : MonoBehaviour
{
	public AlpakaManager am;
	public Vector3 default_pos;
	public Vector3 left_pos;
	public Vector3 right_pos;
	public float move;

	public virtual void Start()
	{
		default_pos = this.transform.position;
		// Start reads am's x here, so am must be assigned first.
		left_pos = new Vector3(am.transform.position.x - 5, default_pos.y, default_pos.z);
		right_pos = new Vector3(am.transform.position.x + 5, default_pos.y, default_pos.z);
		move = 1;
	}


	public virtual void Update()
	{
		this.transform.position = Vector3.MoveTowards(this.transform.position, left_pos, move * Time.deltaTime * .5f);
		// MoveTowards stops exactly on its target without overshooting, so this equality check
		// does become true.
		if (this.transform.position==left_pos) {
			this.transform.position = right_pos;
		}
	}
}
