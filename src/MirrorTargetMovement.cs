using UnityEngine;
/// <summary>
/// Also runs in the editor so the effect can be previewed.
/// </summary>
[ExecuteInEditMode]
public class MirrorTargetMovement : MonoBehaviour
{
    [Range(-1, 1f)]
    public float weight;
    public Transform target;

    Vector3 m_lastTargetPosition;

    /// <summary>
    /// Resets the reference after inspector edits so the old offset isn't applied.
    /// </summary>
    void OnValidate()
    {
        if (target)
            m_lastTargetPosition = target.position;
    }

    /// <summary>
    /// Player builds never call OnValidate, so the reference is also taken on wake.
    /// </summary>
    void Awake()
    {
        OnValidate();
    }

	void LateUpdate()
	{

		if (target)
		{
            //This is how you find how much the object has moved 
            Vector3 delta = target.position - m_lastTargetPosition;
            // weight -1 mirrors the target's motion, 1 follows it, 0 ignores it.
            if (delta.magnitude > 0f)
			{
                //Move the target by some weight of the delta

                transform.position += delta * weight;

                //Update the last known position of the target
                m_lastTargetPosition = target.position;
                Debug.Log(target.position);
                Debug.Log(delta);
            }
		}
	}
}
