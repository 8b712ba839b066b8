/*
 * Shows a gacha item's title and a side-scrolling detail line for a weapon, armor or anima, or for
 * an artifact's first active skill. Each Initialize...Content entry point does the same steps in
 * order: it stores the contents, sets the isWeapon and isAnima flags, fills the text, stops any
 * running scroll and calls StartDetailTween. UpdateContent later reads those flags to refill the
 * text for the evolved or base form, but it does not restart the scroll. StartDetailTween measures
 * the detail text against maskWidth and starts TweenRoutine only when the text overflows;
 * TweenRoutine then slides the text left in an endless loop.
 */
using System.Collections;
using App.Model;
using App.Model.Feature;
using App.Model.Master;
using Skill = App.Model.Master.Skill;
using App.View.Common;
using static App.Global;
using App.Util;
using BattleServer.Shared.Logic;
using UnityEngine;
using UnityEngine.UI;

public class GachaViewCommentaryController : MonoBehaviour
{
	[SerializeField]
	private GameObject playMovieButton;

	[SerializeField]
	private Text title;

	[SerializeField]
	private Text detail;

	[SerializeField]
	private Image_NGUI mysteryImage;

	[SerializeField]
	private float maskWidth;

	/// <summary>
	/// UpdateContent chooses its path from these two flags. Weapon is the default, and isAnima is
	/// read only when isWeapon is false.
	/// </summary>
	private bool isWeapon = true;

	private bool isEvolved;

	private bool isAnima;

	private WaitForSeconds startWait = new WaitForSeconds(1f);

	private WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();

	/// <summary>
	/// Holds the last object passed to an Initialize...Content method. The private Initialize
	/// methods cast it back with 'as', so the flags must match its real type.
	/// </summary>
	private GachaContents contents;

	private string movieUrl;

	/// <summary>
	/// The unpadded detail text, saved so StartDetailTween can build the repeated marquee string
	/// from it.
	/// </summary>
	private string currentDetailText;

	private Coroutine routine;

	public void UpdateContent(bool isEvolved)
	{
		this.isEvolved = isEvolved;
		if (isWeapon)
		{
			InitializeWeapon();
		}
		else if (isAnima)
		{
			InitializeAnima();
		}
		else
		{
			InitializeArmor();
		}
	}

	public void InitializeArmorContents(ArmorGachaContents contents, bool isEvolved)
	{
		this.isEvolved = isEvolved;
		this.contents = contents;
		isWeapon = false;
		isAnima = false;
		InitializeArmor();
		// Stopping the old routine first keeps two coroutines from moving the same rectTransform
		// at once.
		if (routine != null)
		{
			StopCoroutine(routine);
		}
		StartDetailTween();
	}

	public void InitializeWeaponContent(WeaponGachaContents contents, bool isEvolved)
	{
		this.isEvolved = isEvolved;
		this.contents = contents;
		isWeapon = true;
		isAnima = false;
		InitializeWeapon();
		if (routine != null)
		{
			StopCoroutine(routine);
		}
		StartDetailTween();
	}

	public void InitializeAnimaContent(AnimaGachaContents contents, bool isEvolved)
	{
		this.isEvolved = isEvolved;
		this.contents = contents;
		isWeapon = false;
		isAnima = true;
		InitializeAnima();
		if (routine != null)
		{
			StopCoroutine(routine);
		}
		StartDetailTween();
	}

	public void InitializeSkillContent(WeaponGachaContents contents)
	{
		// Uses before when it is present and falls back to after when before is null.
		WeaponGachaContent weaponGachaContent = ((contents.before != null) ? contents.before : contents.after);
		playMovieButton.GetComponentInChildren<Text>(true).text = Localization.Get("mysteryMovieButtonLabel");
		InitializeSkillContent(weaponGachaContent.artifact_id, weaponGachaContent.movie);
	}

	public void InitializeSkillContent(AnimaGachaContents contents)
	{
		playMovieButton.GetComponentInChildren<Text>(true).text = Localization.Get("skillMovieButtonLabel");
		InitializeSkillContent(contents.before.artifact_id, contents.before.movie);
	}

	/// <summary>
	/// Hides the whole object when the artifact has no active skill. Otherwise it shows the icon,
	/// name and description of activeSkillIds[0]. The movie button starts hidden and is shown only
	/// when a non-empty movie name is given.
	/// </summary>
	public void InitializeSkillContent(int artifact_id, string movie = "")
	{
		playMovieButton.SetActive(false);
		Artifact artifact = MasterCacher<ArtifactCacher, Artifact>.Instance().FindFromID(artifact_id);
		if (artifact.activeSkillIds.Length > 0)
		{
			if (!string.IsNullOrEmpty(movie))
			{
				playMovieButton.SetActive(true);
				movieUrl = SingleMasterCacher<ConfigCacher, ClientConfig>.Instance().Config.constant.activeSkillMovieUrl + movie;
			}
			Skill skill = MasterCacher<SkillCacher, Skill>.Instance().FindMasterFromID(artifact.activeSkillIds[0]);
			mysteryImage.gameObject.SetActive(true);
			mysteryImage.atlas = skill.GetAtlas();
			// "/"[0] is the char '/', so the sprite name is the part of the resource path before
			// the first slash; "abc/def" gives "abc".
			mysteryImage.UpdateSprite(skill.GetResourceFileName().Split("/"[0])[0]);
			title.text = skill.name;
			detail.text = skill.description;
			if (routine != null)
			{
				StopCoroutine(routine);
			}
			StartDetailTween();
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}

	private void InitializeAnima()
	{
		AnimaGachaContents animaGachaContents = contents as AnimaGachaContents;
		AnimaGachaContent animaGachaContent = animaGachaContents.before;
		Artifact artifact = MasterCacher<ArtifactCacher, Artifact>.Instance().FindFromID(animaGachaContent.artifact_id);
		title.text = artifact.description;
		// Newlines become spaces so the passive text reads as one scrolling line.
		detail.text = animaGachaContent.passive.Replace("\n", " ");
	}

	private void InitializeArmor()
	{
		ArmorGachaContents armorGachaContents = contents as ArmorGachaContents;
		// When evolved, after is always used. Otherwise before is used unless its text is null or
		// empty, in which case after is used.
		ArmorGachaContent armorGachaContent = (isEvolved ? armorGachaContents.after : ((!string.IsNullOrEmpty(armorGachaContents.before.text)) ? armorGachaContents.before : armorGachaContents.after));
		title.text = armorGachaContent.text;
		if (!string.IsNullOrEmpty(armorGachaContent.passive))
		{
			// Armor passives have their newlines removed with no space put in. When the passive is
			// empty, detail keeps its previous text.
			detail.text = armorGachaContent.passive.Replace("\n", string.Empty);
		}
	}

	private void InitializeWeapon()
	{
		WeaponGachaContents weaponGachaContents = contents as WeaponGachaContents;
		// When evolved, after is preferred and before is the fallback if after is null. When not
		// evolved, before is preferred and after is the fallback.
		WeaponGachaContent weaponGachaContent = (isEvolved ? ((weaponGachaContents.after == null) ? weaponGachaContents.before : weaponGachaContents.after) : ((weaponGachaContents.before == null) ? weaponGachaContents.after : weaponGachaContents.before));
		Artifact artifact = MasterCacher<ArtifactCacher, Artifact>.Instance().FindFromID(weaponGachaContent.artifact_id);
		title.text = artifact.description;
		detail.text = weaponGachaContent.passive.Replace("\n", " ");
	}

	/// <summary>
	/// Pads the text with six spaces, measures it, and computes the overflow as preferredWidth
	/// minus maskWidth, clamped at 0. With no overflow it restores the plain text and nothing
	/// moves. With overflow the text becomes three padded copies so the wrap-around jump stays
	/// hidden. Example: a width of 500 and a mask of 300 pass 200 to TweenRoutine.
	/// </summary>
	private void StartDetailTween()
	{
		currentDetailText = detail.text;
		detail.text += "      ";
		// Starts each run 10 units to the right, so every restart begins from the same offset.
		detail.rectTransform.anchoredPosition = Vector2.right * 10f;
		float num = Mathf.Max(detail.preferredWidth - maskWidth, 0f);
		if (num != 0f)
		{
			detail.text = detail.text + currentDetailText + "      " + currentDetailText + "      ";
		}
		else
		{
			detail.text = currentDetailText;
			return;
		}
		// StartCoroutine needs an active GameObject. On an inactive object the text is tripled but
		// does not scroll.
		if (base.gameObject.activeInHierarchy)
		{
			routine = StartCoroutine(TweenRoutine(num));
		}
	}

	private IEnumerator TweenRoutine(float tweenValue)
	{
		yield return startWait;
		float totalValue = 0f;
		// The per-frame step aims to cover the overflow in six seconds at targetFrameRate, with a
		// floor of 2 units per frame. An overflow of 720 at 60 fps gives 2, and an overflow of 240
		// gives 0.67, which is raised to 2.
		float tweenSpeed = Mathf.Max(tweenValue / (6f * (float)Application.targetFrameRate), 2f);
		if (tweenValue == 0f)
		{
			tweenSpeed = 0f;
			yield break;
		}
		while (true)
		{
			// Once the travelled distance passes overflow plus mask width, the text jumps back by
			// the whole distance and counting restarts. Example: overflow 200, mask 300 and step 2
			// reset after 251 frames, at 502.
			if (totalValue > tweenValue + maskWidth && tweenValue != 0f)
			{
				detail.rectTransform.anchoredPosition += Vector2.right * totalValue;
				totalValue = 0f;
			}
			totalValue += tweenSpeed;
			detail.rectTransform.anchoredPosition -= Vector2.right * tweenSpeed;
			yield return endOfFrame;
		}
	}

	/// <summary>
	/// Opens the URL set by the last InitializeSkillContent call that had a movie name.
	/// </summary>
	public void OnClickPlayMovieButton()
	{
		Application.OpenURL(movieUrl);
	}
}
