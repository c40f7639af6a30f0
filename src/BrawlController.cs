using UnityEngine;
using System.Collections.Generic;

public class BrawlController : MonoBehaviour {
    public static BrawlController instance;
    public List<Player> players;

    void Start () {
        instance = this;
        // The players take the joined methods in join order; those left over leave the brawl.
        List<Player.InputMethod> joined = Singleton<GameSetupController>.Instance.players;
        for (int i = players.Count - 1; i >= joined.Count; i--)
            PlayerEliminated(players[i]);
        for (int i = 0; i < players.Count; i++) {
            players[i].inputMethod = joined[i];
            players[i].playerIndex = i;
        }
    }

    public void PlayerEliminated(Player player) {
        players.Remove(player);
        Destroy(player.gameObject);
    }

    // The player with the most lives; the first of equals.
    public Player GetLeader() {
        return players.MinValue(p => -p.lives);
    }
}
