/*
 * Leaderboard canvas that adds nothing to twUICanvasBase.
 */
using UnityEngine;


public class twUICanvasLeaderBoard : twUICanvasBase {
}
