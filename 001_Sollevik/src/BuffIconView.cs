/*
 * Shows one sprite for a set of buff IDs, using each ID as the sprite name, and cycles through
 * them every durationChangeIcon seconds. The sprite is hidden while the set is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuffIconView : App.View.ViewBase {
	[SerializeField]
	private UISprite spriteBuff = null;

	[SerializeField]
	private float durationChangeIcon = 0f;

	private List<string> buffIDs = null;
	private int index = 0;
    // Use this for initialization
    void Awake ()
	{
		this.buffIDs = new List<string> ();
		this.spriteBuff.gameObject.SetActive (false);
	}

	private IEnumerator Start()
	{
		// Runs for the object's lifetime; ChangeIcon does nothing while there are no buffs.
		while(true)
		{
			yield return new WaitForSeconds(this.durationChangeIcon);
			ChangeIcon();
		}
	}

	public bool HasBuff(string buffID)
	{
		return this.buffIDs.Contains (buffID);
	}

	/// <summary>
	/// Adds the buff.
	/// </summary>
	/// <param name="buffID">Buff identifier.</param>
	public void AddBuff(string buffID)
	{
		// 重複してたら何もしない
		if (this.buffIDs.Contains (buffID))
		{
			return;
		}
		this.buffIDs.Add (buffID);
		this.spriteBuff.gameObject.SetActive (true);
		// A new buff is shown at once; the rotation index is not reset.
		ChangeIcon (buffID);
	}

	/// <summary>
	/// Removes the buff.
	/// </summary>
	/// <param name="buffID">Buff identifier.</param>
	public void RemoveBuff(string buffID)
	{
		if (!this.buffIDs.Contains (buffID))
		{
			return;
		}
		this.buffIDs.Remove (buffID);
		// Moves the display on so that a removed ID is not left showing.
		ChangeIcon ();
		if(this.buffIDs.Count == 0)
		{
			this.spriteBuff.gameObject.SetActive (false);
		}
	}

    /// <summary>
    /// Changes the icon.
    /// </summary>
    /// <param name="buffID">Buff identifier.</param>
	private void ChangeIcon(string buffID = null)
	{
		if(buffID != null)
		{
			this.spriteBuff.spriteName = buffID;
		}
		else
		{
			if (this.buffIDs.Count == 0)
			{
				return;
			}
			// Wraps after the last entry: with three buffs, index 3 becomes 0, the first buff is
			// shown and index is left at 1.
			if (this.index >= this.buffIDs.Count)
			{
				this.index = 0;
			}
			this.spriteBuff.spriteName = this.buffIDs [index ++];
		}
	}
}
