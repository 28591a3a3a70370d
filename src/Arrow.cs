/*
 * Each trigger entry spins the arrow with a small negative z torque. After the first entry, Update
 * freezes the arrow upright once its rotation's z component reaches zero or below.
 */
using UnityEngine;

public class Arrow_pre : MonoBehaviour
{
    public Rigidbody arrow;
    private bool m_IfStartWork;
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (m_IfStartWork)
	    {
	        if (transform.localRotation.z <= 0)
	        {
	            arrow.freezeRotation = true;
                transform.localRotation = Quaternion.identity;
                
	        }
	    }
	}

    void OnTriggerEnter(Collider e)
    {
        if (!m_IfStartWork)
        {
            m_IfStartWork = true;
        }
        arrow.AddTorque(new Vector3(0, 0, -0.3f));
    }
}
