// Stand-in for Unity (UnityEngine): see README.
