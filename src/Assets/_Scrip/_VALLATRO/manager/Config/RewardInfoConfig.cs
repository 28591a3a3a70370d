/*
 * Turns an icon index into a panel position using the current machine's icon count per column.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 中奖框位置
 * 按当前槽机每列图标数算出图标在面板上的位置(面板中心为原点, 行0在最下)
 */
public class RewardInfoConfig
{
    //图标宽高
    private float m_IconWidth = 175f;
    private float m_IconHeight = 150f;

    public Vector3 F_GetPosByIconIndex(int iconIndex)
    {
        List<int> iconEachRow = ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_IconEachRow;
        int col = 0;
        while (iconIndex >= iconEachRow[col])
        {
            iconIndex -= iconEachRow[col];
            col++;
        }
        // For example, with counts 3,4,5,4,3 and index 5 the icon is in column 1, row 2. That
        // gives x = (1-2)*175 = -175 and y = (2-1.5)*150 = 75.
        return new Vector3((col - (iconEachRow.Count - 1) / 2f) * m_IconWidth,
                           (iconIndex - (iconEachRow[col] - 1) / 2f) * m_IconHeight, 0f);
    }
}
