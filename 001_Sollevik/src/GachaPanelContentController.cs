/*
 * Fills one gacha content tile. InitializeContent stores the top controller and contents, sets the
 * title, shows the item's type name, starts a texture download, and toggles the NEW badge and, for
 * known job ids, a recommend icon. OnClickContent later hands the stored contents to the top
 * controller as the current selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using App.Util;
using App.Model.Feature;
using App.Model.Master;
using BattleServer.Shared.Logic;

public class GachaPanelContentController : MonoBehaviour
{
    /// <summary>デフォルトの画像</summary>
    [SerializeField] private RawImage image;

    /// <summary>コンテンツのタイトル</summary>
    [SerializeField] private Text title;

    /// <summary>おすすめジョブアイコン</summary>
    [SerializeField] private Image_NGUI recommend;

    /// <summary>NEWを適当させるためのゲームオブジェクト</summary>
    [SerializeField] private GameObject newBadge;
    
    [SerializeField] private GachaContents contents;
    [SerializeField] private GachaContentTypeNameInitializer typeName;
    private GachaTopController gachaTop;
    
    // おすすめジョブの対象ジョブと対応するアイコン名の辞書
    private Dictionary<int, string> jobRecommendIconDictionary = new Dictionary<int, string>()
    {
        {2, "icon_gacha_job_001"},
        {3, "icon_gacha_job_002"},
        {4, "icon_gacha_job_003"},
        {6, "icon_gacha_job_004"},
        {14, "icon_gacha_job_005"},
    };

    public GachaContents GachaContents
    {
        get{ return this.contents; }
    }

    public void InitializeContent(GachaTopController gachaTop, GachaContents content, string title, string url, bool isNew, int recommendId = -1)
    {
        this.gachaTop = gachaTop;
        this.contents = content;
        this.title.text = title;

        // Contents that are not WeaponGachaContents are treated as ArmorGachaContents. Both
        // branches look up the artifact master entry by its temp artifact id and show its
        // localized type key.
        if (content is WeaponGachaContents)
        {
            var weaponContent = content as WeaponGachaContents;
            var tempArtifact = MasterCacher<ArtifactCacher, Artifact>.Instance().FindFromID(weaponContent.GetTempArtifactId());
            this.typeName.Initialize(Localization.Get(tempArtifact.GetTypeLocalizeKey()));
        }
        else
        {
            var armorContent = content as ArmorGachaContents;
            var type = MasterCacher<ArtifactCacher, Artifact>.Instance().FindFromID(armorContent.GetTempArtifactId()).GetTypeLocalizeKey();
            this.typeName.Initialize(Localization.Get(type));
        }

        // Started through CoroutineWrapper instead of this component's StartCoroutine. The image
        // stays clear until the texture arrives.
        CoroutineWrapper.BeginCoroutine(LoadTexture(url), null);
        
        // NEW表示処理
        newBadge.SetActive(isNew);

        // おすすめジョブ表示処理
        if (recommendId == -1 || !jobRecommendIconDictionary.ContainsKey(recommendId))
        {
            // Only ids 2, 3, 4, 6 and 14 have icons. For example, recommendId 6 shows
            // icon_gacha_job_004, while 5 or the default -1 hides the icon.
            recommend.gameObject.SetActive(false);
        }
        else
        {
            recommend.gameObject.SetActive(true);
            recommend.UpdateSprite(jobRecommendIconDictionary[recommendId]);
        }
    }

    private IEnumerator LoadTexture(string url)
    {
        this.image.color = Color.clear;
        var www = new WWW(url);
        yield return www;

        image.texture = www.textureNonReadable;
        this.image.color = Color.white;

        www.Dispose();
    }

    public void OnClickContent()
    {
        // Requires InitializeContent to have run first, because gachaTop is set only there.
        this.gachaTop.CurrentContents = contents;
    }
}
