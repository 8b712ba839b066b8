/*
 * Serializable model carrying two integers, a parent's id and level.
 */
using UnityEngine;

namespace App.Model.Job
{
	[System.Serializable]
	public class Parent : ModelBase {

		public int parent_id;
		public int parent_level;
	}
}
