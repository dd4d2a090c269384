/*
 * Sizes the hat quad from its texture at 350 pixels per unit, so a 700×350 texture gives a 2×1
 * quad.
 */
using UnityEngine;

public class HatScaleFix : MonoBehaviour
{
	public MeshRenderer mRend;
	
	void Start ()
	{		
		transform.localScale = new Vector3(mRend.material.mainTexture.width / 350f, mRend.material.mainTexture.height / 350f, 0);
	}

    void Update()
    {
        
    }
}
