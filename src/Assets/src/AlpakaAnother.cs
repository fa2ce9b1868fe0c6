/*
 * Plays a one-off exit walk. Escape picks target_r when the manager lies to the right, flipping
 * the sprite, and otherwise picks target_l, then shows it. Update walks it there with a two-frame
 * animation and hides it on arrival.
 */
using UnityEngine;

[System.Serializable]
public class AlpakaAnother : MonoBehaviour
{
    public bool running = false;
    public Transform target_l;
    public Transform target_r;
    public Transform target;
	public int walk_count = 0;   
	
	public AlpakaManager am;

    // Use this for initialization
    public virtual void Start()
    {

    }

    // Update is called once per frame
    public virtual void Update()
    {
        if(running)
        {
        	transform.renderer.material.mainTexture = GetWalkTexture();
            // Moves 2.5 units per second. Within half a unit it stops, hides and calls
            // Textures.UnLoadAnother, so this runs once per Escape.
            transform.position = Vector3.MoveTowards(transform.position, target.position, 5 * Time.deltaTime * 0.5f);
            if (Vector3.Distance(transform.position, target.position) < 0.5f)
            {
                renderer.enabled = false;
                running = false;
				
				Textures.UnLoadAnother();
            }
        }
    }
    
    public virtual Texture2D GetWalkTexture()
    {
        // Same two-frame cycle as the base alpaka: frames switch every 5 calls.
        walk_count++;
        int rem = 5;
        if ((walk_count / rem) % 2 != 0)
            return Textures.alpaka_escape_walk_2;
        else
            return Textures.alpaka_escape_walk_1;
    }

    public virtual void Escape()
    {
        if (am.transform.position.x > transform.position.x)
        {
            target = target_r;
            
            float x = transform.localScale.x * -1;
            transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z);
        }
        else
            target = target_l;
        renderer.enabled = true;
        running = true;
    }
	
	public virtual void Main()
	{
	    
	}
}
