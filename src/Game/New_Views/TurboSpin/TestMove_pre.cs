/*
 * Flies this object forever along a curved three-point HOTween path, from its position through
 * m_next to m_end. Each completion resets it to (600, 300, 0) and picks a new waypoint, a 4 to 5
 * second duration and the next ease from IndexList, then flies again.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;

public class TestMove_pre : MonoBehaviour
{
    
    public Vector3 m_end;
    public Vector3 m_next;
    public int[] IndexList;
    public float m_time;
    public EaseType m_ease;

    public int index = 0;
    // Use this for initialization
    void Start()
    {
        
        m_time = Random.Range(4f, 5f);
        this.m_next.x = -300;
        this.m_next.y = 250;
        Fly();
    }

	void DestroyEnd()
	{
        index += 1;
        // IndexList must be non-empty; index rises before use, so with three entries the eases go
        // 1, 2, 0, 1 and so on.
        this.m_ease = (EaseType)IndexList[index % IndexList.Length];
        transform.localPosition =new Vector3(600,300,0f);
        m_time = Random.Range(4f, 5f);
        // The int overload excludes the maximum, so the waypoint gets whole values from -300 to
        // 499 and from -200 to 299.
        float randomH = Random.Range(-300, 500);
        float randomV = Random.Range(-200, 300);

        this.m_next.x = randomH;
        this.m_next.y = randomV;
        Fly();
	}
    public void Fly()
    {
        Vector3[] movetToPath = new Vector3[3];
        movetToPath[0] = transform.localPosition;
        movetToPath[1] = this.m_next;
        movetToPath[2] = this.m_end;
        HOTween.To(transform, m_time, new TweenParms().Prop("localPosition", new PlugVector3Path(movetToPath, PathType.Curved)).Ease(this.m_ease).OnStepComplete(DestroyEnd));//定时销毁需要自己写销毁方法DestroyEnd
    }
}
