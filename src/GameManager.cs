/*
 * Holds the current game status. SetStatus overwrites it and IsCurrent compares against it, and
 * the gameplay code uses that check to handle game over and victory only once.
 */
using UnityEngine;
using System;

[Serializable]
public class GameManager
{
    public GAME_STATUS CURRENT_GAME_STATUS;

    public enum GAME_STATUS
    {
        loading,
        playing,
        gameover,
        victory
    }

    public void SetStatus(GAME_STATUS _gamestatus)
    {
        CURRENT_GAME_STATUS = _gamestatus;

        switch (CURRENT_GAME_STATUS)
        {
            case GAME_STATUS.loading:
                break;
            case GAME_STATUS.playing:
                break;
            case GAME_STATUS.gameover:
                break;
            case GAME_STATUS.victory:
                break;
        }
    }

    public bool IsCurrent(GAME_STATUS _gamestatus)
    {
        // True only when the given status equals the stored one.
        return (_gamestatus == CURRENT_GAME_STATUS);
    }
}
