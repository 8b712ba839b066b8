/*
 * Destroys its own GameObject 0.93 seconds after Start runs.
 */
using UnityEngine;
using System.Collections;

namespace App.View.Battle
{
    public class BattleEndView : MonoBehaviour
    {
        IEnumerator Start()
        {
            yield return new WaitForSeconds(0.93f);
            Destroy(gameObject);
        }
    }
}
