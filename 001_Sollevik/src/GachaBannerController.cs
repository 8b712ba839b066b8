/*
 * Shows one gacha's pickup banner. Initialize keeps the owning panel and gacha, then starts a
 * download of the gacha's pickup jpg into the RawImage. SelectedBanner reports that stored gacha
 * back to the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using App.Model.Feature;
using Sy;

public class GachaBannerController : MonoBehaviour
{
    [SerializeField] private RawImage image;

    private GachaPanelController panel;
    private Gacha gacha;

    public Gacha Gacha { get { return gacha; } }

    public void Initialize(GachaPanelController panel, Gacha gacha)
    {
        this.panel = panel;
        this.gacha = gacha;

        var path = SyApi.GenerateImageUrl(string.Format("gacha/pickup/{0}.jpg", this.gacha.id));
        // Unity cannot start a coroutine on an inactive GameObject, so a banner that is inactive
        // during Initialize gets no image.
        if (!string.IsNullOrEmpty(path) && this.gameObject.activeInHierarchy)
        {
            this.StartCoroutine(LoadTexture(path));
        }
    }

    public void SelectedBanner()
    {
        this.panel.OnSelectBanner(this.gacha);
    }

    private IEnumerator LoadTexture(string url)
    {
        // The image stays invisible until the downloaded texture is assigned.
        this.image.color = Color.clear;
        var www = new WWW(url);
        yield return www;

        image.texture = www.textureNonReadable;
        this.image.color = Color.white;

        www.Dispose();
    }
}
