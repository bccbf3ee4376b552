// Stand-in for the ranking server: it holds only the scores posted from here, so the player's
// best ranks first.
using System;
using System.Collections.Generic;
using System.Linq;

public class RankingPlugin {
	private List<int> scores = new List<int>();

	// A score below 0 only asks for the rank; rank 0 while no score is held.
	public void HTTPPostScore(int score, Action<int, int> callback) {
		if(score >= 0) {
			scores.Add(score);
		}
		callback(scores.Count > 0 ? 1 : 0, scores.Count > 0 ? scores.Max() : 0);
	}
}
