/*
 * Monster subclass that declares no fields of its own.
 */
using System;

namespace App.Model.Master
{
	[Serializable]
	public class MonsterBase : Monster
	{
	}
}
