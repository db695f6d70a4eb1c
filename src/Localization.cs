using UnityEngine;

/// <summary>
/// The game's texts by index. English is the only language shipped, so StartFromGM always fills
/// texts with the English table. Indices nobody reads stay empty.
/// </summary>
public class Localization : MonoBehaviour
{
    [HideInInspector] public string[] texts;

    static readonly string[] english =
    {
        "",
        "LEVEL",                        // 1
        "TUTORIAL",                     // 2
        "ATTEMPT",                      // 3
        "",
        "ATTEMPT",                      // 5
        "BONUS LEVEL",                  // 6
        "",
        "RELEASE TO JUMP",              // 8: crouched far enough
        "HOLD TO FLIP",                 // 9: in the air, past the board
        "HOLD LONGER",                  // 10: released too early
        "RELEASE TO OPEN",              // 11: one flip done
        "DEPTH",                        // 12
        "FLIPS",                        // 13
        "DUCK",                         // 14
        "ENTRY",                        // 15
        "DUCK DEPTH",                   // 16
        "MIXED",                        // 17
        "",
        "TOUCHDOWN",                    // 19
        "",
        "LEVEL UP",                     // 21
        "LEVEL DOWN",                   // 22
        "TRY AGAIN",                    // 23
        "", "", "", "", "", "", "", "", "", "", "",
        "WAIT FOR IT",                  // 35: tapped before clearing the board
    };

    public void StartFromGM()
    {
        texts = (string[])english.Clone();
    }
}
