using System.Collections.Generic;

// What the select screen hands to the arena.
public class GameSetupController {
    public List<Player.InputMethod> players;
}
