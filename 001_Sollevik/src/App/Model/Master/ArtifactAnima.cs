/*
 * Master row linking an artifact id to an NPC id, with an integer scale array.
 */
using System;
using BattleServer.Shared.Logic;
using BattleServer.Shared.Model;

namespace App.Model.Master
{
    [Serializable]
    public class ArtifactAnima : ModelBase
	{
        public int artifact_id;

        public int npc_id;

        public int[] scale;
	}
}
