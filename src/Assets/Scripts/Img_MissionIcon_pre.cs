/*
 * Shows a mission icon either from one of three atlases loaded in Awake or from an image file that
 * the shared atlas manager turns into an atlas, read from stream storage or from resources.
 * SetPicPrefab depends on Awake having filled PrefabIconAtlas. Each of the three setters ends by
 * scaling the icon to 328 by 328.
 */
using System;
using System.Linq;
using UnityEngine;

public class Img_MissionIcon_pre : ViewBase {
    public UISprite MissionIcon;
    private Texture2D m_MissionTexture;
    private UIAtlas[] PrefabIconAtlas = new UIAtlas[3];

    private void Awake() {
        safeUseDB();
        for (int i = 0; i < PrefabIconAtlas.Length; i++) {
            PrefabIconAtlas[i] = Resources.Load<UIAtlas>("Game/关卡选择/ICON" + (i+1));
        }
    }
    private void OnDestroy() {
        PrefabIconAtlas = null;
        MissionIcon.atlas = null;
    }
    public void SetPicPrefab(string missionName) {
        for (int i = 0; i < PrefabIconAtlas.Length; i++) {
            // The first atlas whose sprite list holds the name wins. If none holds it, the
            // previous atlas stays and only the sprite name changes.
            if (PrefabIconAtlas[i].GetListOfSprites().Contains(missionName)) {
                MissionIcon.atlas = PrefabIconAtlas[i];
                break;
            }
        }
        MissionIcon.spriteName = missionName;
        MissionIcon.transform.localScale = new Vector3(328, 328, 1);
    }
    public void SetPicFromStream(string missionIconPath,string iconId) {
        m_MissionTexture = m_ControlMgr.m_ResHelper.F_LoadImgFromStreamFile(missionIconPath);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon, missionIconPath, m_MissionTexture, "AllPngWH", iconId);
        MissionIcon.transform.localScale = new Vector3(328, 328, 1);
    }
    public void SetPicFromRes(string missionIconPath, string iconId,string Add = "") {
        m_MissionTexture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(missionIconPath);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon, Add + missionIconPath, m_MissionTexture, "AllPngWH", iconId);
        MissionIcon.transform.localScale = new Vector3(328, 328, 1);
    }
}
