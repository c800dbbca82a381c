/*
 * Keeps an undo/redo history of fill moves, with carretPos counting how many moves are applied;
 * entries at or past it are redo steps.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorsList
{
    public int carretPos = 0;
    public List<Move> moves = new List<Move>();

    public void AddMove(int _layer, Vector2 _pos, Color _clr)
    {
        // Recording after an undo overwrites the slot at carretPos and drops every later redo
        // entry; e.g. 5 moves with carretPos 3 keep moves 0–2, put the new one at 3 and remove the
        // old 4.
        if (moves.Count > carretPos)
        {
            moves[carretPos] = new Move(_layer, _pos, _clr);
            moves.RemoveRange(carretPos + 1, moves.Count - carretPos - 1);
        }
        else
            moves.Add(new Move(_layer, _pos, _clr));
        carretPos++;
    }

    /// <summary>
    /// Undo step; carretPos must be above 0, or the index becomes -1.
    /// </summary>
    public Move DecreaseCarretPos()
    {
        carretPos--;
        return moves[carretPos];
    }

    /// <summary>
    /// Redo step; carretPos must be below moves.Count.
    /// </summary>
    public Move IncreaseCarretPos()
    {
        carretPos++;
        return moves[carretPos - 1];
    }
}

public class Move
{
    public int layer;
    public Vector2 tapPosition;
    public Color color;

    public Move(int _layer, Vector2 _pos, Color _clr)
    {
        layer = _layer;
        tapPosition = _pos;
        color = _clr;
    }

    public override string ToString()
    {
        return "Layer " + layer + ", tapPos " + tapPosition + ", color " + color;
    }
}
