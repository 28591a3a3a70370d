using UnityEngine;

/*
 * 特效物体(大奖特效列表中的一项)
 */
public class DestroyEff : MonoBehaviour
{
}
