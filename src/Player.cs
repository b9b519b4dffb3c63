/*
 * Drives one player's four tokens. currentPosOfUnit holds each token's square: -1 is in base, 0 to
 * 51 is the loop of this player's route, and 52 to 57 is the home lane, where 57 counts as
 * finished. ActionMove takes the pending dice values and flashes every token that can use one of
 * them, moving on its own only when a single value leaves exactly one choice; otherwise
 * ActionTouchedUnit and ActionTouchedMultiDice react to taps. RegisterMoveUnit records the move
 * and MoveUnit builds the path. RefreshStep then drops the used value and calls ActionMove with
 * what remains, and an empty list or no legal move calls GameManager.NextTurn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour {
    public int PlayerID;
    public PlayerUI _playerUI;
    public UnitCS[] units;
    public RouteCS route;
    public int[] currentPosOfUnit;
    /// <summary>
    /// Dice values still to be played, at most five. Only the first stepssize entries count, and
    /// RefreshStep marks a used entry with -1 before compacting.
    /// </summary>
    private int[] steps;
    private int stepssize;
    public bool bKilledOppoToken;
    /// <summary>
    /// performedSteps, NeedRemoveSteps and performedUnit describe the last registered move; -1
    /// means no move has been registered yet.
    /// </summary>
    private int performedSteps = -1;
    public int NeedRemoveSteps = -1;
    private int performedUnit = -1;

    void Awake()
    {
        steps = new int[5];
        stepssize = 0;        
    }

    // Use this for initialization
    void Start () {
        InitPlayer();        
	}

    public int FinishUnits()
    {
        int counter = 0;
        for (int i=0; i<currentPosOfUnit.Length; i++)
        {
            if (currentPosOfUnit[i] >= 57)
                counter++;
        }
        return counter;
    }

    public bool Finished4Units()
    {
        for (int i=0; i<currentPosOfUnit.Length; i++)
        {
            if (currentPosOfUnit[i] < 57)
                return false;
        }
        return true;
    }

    public void UpdateUnitInfo(int uid, int steps)
    {
        // bEnteringHome is set by MoveUnit, so this must run after MoveUnit for the same move.
        // Example: from 48 entering home with a 5, the extra step gives 49 and adding 5 gives 54,
        // which matches the path MoveUnit built (49, 50, 52, 53, 54).
        if(units[uid].bEnteringHome)
        {
            // Square 51 is skipped on the move that enters the home lane from before it; a token
            // resting on 51 steps straight into the lane.
            if(currentPosOfUnit[uid] < 51)
                currentPosOfUnit[uid]++;
            currentPosOfUnit[uid] += steps;
            return;
        }
        // Steps one square at a time so the loop wraps: from 50 with a 4, the token passes 51, 0
        // and 1 and ends on 2.
        for (int i=1; i<=steps; i++)
        {
            currentPosOfUnit[uid]++;
            if(currentPosOfUnit[uid]>= 52)
                currentPosOfUnit[uid] -= 52;
        }
    }

    public void RefreshStep()
    {
        if(performedUnit <= -1 || performedUnit >= currentPosOfUnit.Length)
        {
            Debug.Log("performunit is out of range: " + performedUnit);
            return;
        }
        // Only the first entry equal to the rolled value is removed, so with rolls 6, 6, 3 one 6
        // remains after a six is used.
        for (int i=0; i<stepssize; i++)
        {
            if(steps[i]==NeedRemoveSteps)
            {
                steps[i] = -1;
                break;
            }
        }
        TurnOffFlashing();
        StartCoroutine(ieRefreshSteps(0.1f));
    }

    IEnumerator ieRefreshSteps(float dt)
    {
        yield return new WaitForSeconds(dt);
        // Packs the surviving values to the front: 6, -1, 3 with size 3 becomes 6, 3 with size 2.
        // ActionMove copies these back into steps and ends the turn if none are left.
        int[] temp = new int[5];
        for (int i=0; i<temp.Length; i++)
        {
            temp[i] = -1;
        }
        int remainingSize = 0;
        for (int i=0; i<stepssize; i++)
        {
            if (steps[i]!=-1)
                temp[remainingSize++] = steps[i];
        }
        ActionMove(temp, remainingSize);
    }

    void RegisterMoveUnit(int uid, int rolledNum, int stepNum)
    {
        // Tokens that share a non-zero JointToken move together, and only in master mode, where an
        // even roll is halved for the pair: a 4 moves both tokens 2 squares.
        if(units[uid].JointToken > 0)
        {
            Debug.Log("Joint tocken encountered");
            if(GameInfo.gBetMode != GameInfo.BetMode.MasterMode)
            {
                Debug.LogError("has joint token in not master mode");
                return;
            }
            if(rolledNum % 2 > 0)
            {
                Debug.LogError("Canmove fun not returned legal value");
                return;
            }
            // A 6 passed with stepNum 1 is the move out of base, which stays a single step instead
            // of being halved to 3.
            if(rolledNum == 6 && stepNum == 1)
            {
                stepNum = 1;
            }
            else
            {
                stepNum = rolledNum / 2;
            }
        }

        HighlightableObject ho = units[uid].GetComponentInChildren<HighlightableObject>();
        ho.FlashingOff();
        performedSteps = stepNum;
        // RefreshStep removes the full rolled value, not the number of squares walked, so leaving
        // base with a 6 walks 1 square but uses up the 6.
        NeedRemoveSteps = rolledNum;
        performedUnit = uid;
        MoveUnit(uid, stepNum, CanEnterHome(uid, rolledNum));

        // The partner moves the same number of squares with jointslave set, and its home entry is
        // judged from uid's position and roll. Only the first matching partner moves.
        if(units[uid].JointToken > 0)
        {
            for (int i=0; i<4; i++)
            {
                if(i!=uid && units[i].JointToken == units[uid].JointToken)
                {
                    MoveUnit(i, stepNum, CanEnterHome(uid,rolledNum),true);
                    Debug.Log("Joint Token moved: " + i + " & " + uid);
                    return;
                }
            }
        }
        
    }

    bool CanMoveUnit(int uid, int rolledNum)
    {
        int trueNum = rolledNum;
        if(units[uid].JointToken > 0)
        {
            if(GameInfo.gBetMode != GameInfo.BetMode.MasterMode)
            {
                Debug.LogError("has joint token in not master mode");
                return false;
            }
            if(rolledNum %2 >0)
            {
                return false;
            }
            trueNum = rolledNum / 2;
        }

        // A token in base is never movable here; ActionMove and ActionTouchedUnit handle leaving
        // base with a 6 separately.
        if (currentPosOfUnit[uid] == -1)
        {
            return false;
        }

        // In the lane a move may not pass 57: from 55 a 2 is allowed and a 3 is not.
        if (currentPosOfUnit[uid] >= 52 && currentPosOfUnit[uid] + trueNum > 57)
        {
            return false;
        }

        if(!GameManager.Instance.CanMoveUnitForMasterMode(units[uid].gameObject, trueNum, CanEnterHome(uid, rolledNum)))
        {
            return false;
        }
        
        return true;
    }

    bool CanEnterHome(int uid, int rolledNum)
    {
        int trueNum = rolledNum;
        if (units[uid].JointToken > 0)
        {
            if (GameInfo.gBetMode != GameInfo.BetMode.MasterMode)
            {
                Debug.LogError("has joint token in not master mode");
                return false;
            }
            if (rolledNum % 2 > 0)
            {
                return false;
            }
            trueNum = rolledNum / 2;
        }
        
        // A token enters the home lane when it is on square 45 or later and the move would pass
        // 50; from 47, a 4 reaches 51 and qualifies.
        if (currentPosOfUnit[uid] + trueNum > 50 && currentPosOfUnit[uid] >= 45)
        {
            // In these modes, entry also needs GameManager's bCanGoHome flag for this PlayerID;
            // other modes do not check the flag.
            if(GameInfo.gBetMode == GameInfo.BetMode.QuickMode || 
                GameInfo.gBetMode == GameInfo.BetMode.MasterMode || 
                GameInfo.gBetMode == GameInfo.BetMode.None)
            {
                if (!GameManager.Instance.bCanGoHome[PlayerID])
                    return false;
            }
            return true;
        }

        return false;
    }

    public void ActionMove(int[] _steps, int _stepSize)
    {
        stepssize = _stepSize;
        for (int i=0; i<_stepSize; i++)
        {
            steps[i] = _steps[i];
        }
        
        int cnt = 0;
        int uid = -1;

        if(stepssize == 0)
        {
            GameManager.Instance.NextTurn();
            return;
        }

        if (stepssize == 1)
        {            
            // With one value, every legal token flashes, and the move is made automatically only
            // when exactly one token qualifies; otherwise the player must tap.
            for (int i = 0; i < 4; i++)
            {
                if (CanMoveUnit(i, steps[0]))
                {
                    HighlightableObject ho = units[i].GetComponentInChildren<HighlightableObject>();
                    if (ho != null)
                    {
                        ho.FlashingOn(2.0f);
                        ho.On(Color.red);
                    }
                    cnt++;
                    uid = i;
                }
            }

            if (cnt == 0)
            {
                GameManager.Instance.NextTurn();
                return;
            }
            if (cnt == 1)
            {              
                 RegisterMoveUnit(uid, steps[0], steps[0]);
            }
        }
        else
        {
            // With several values no move is automatic: a token flashes if any value can move it,
            // or if it is in base and one of the values is a 6.
            bool bIs6 = false;
            for (int j = 0; j < stepssize; j++)
            {
                if (steps[j] == 6)
                    bIs6 = true;
            }

            for (int i = 0; i < 4; i++)
            {
                bool bCanMove = false;

                // four unit work
                for (int j = 0; j < stepssize; j++)
                {
                    if (CanMoveUnit(i, steps[j]))
                    {
                        bCanMove = true;                        
                    }                    
                }
                
                if (bCanMove || (currentPosOfUnit[i] == -1 && bIs6))
                {
                    HighlightableObject ho = units[i].GetComponentInChildren<HighlightableObject>();
                    if (ho != null)
                    {
                        ho.FlashingOn(2.0f);
                        ho.On(Color.red);
                    }
                    cnt++;
                    uid = i;
                }
            }
            if (cnt == 0)
            {
                GameManager.Instance.NextTurn();
                return;
            }
        }
    }

    public void ActionTouchedUnit(int uid)
    {
        int[] movableSteps = new int[4];
        int movableSize = 0;
        for (int i = 0; i < movableSteps.Length; i++)
        {
            movableSteps[i] = -1;
        }

        if (currentPosOfUnit[uid] == -1)
        {
            // A token in base is offered only when a six was rolled.
            if (System.Array.IndexOf(steps, 6, 0, stepssize) >= 0)
                RegisterMoveUnit(uid, 6, 1);
            return;
        }

        // Collects every pending value this token can use, keeping duplicates, so rolls 3 and 3
        // give two choices.
        for (int j = 0; j < stepssize; j++)
        {
            if (CanMoveUnit(uid, steps[j]))
            {
                movableSteps[movableSize++] = steps[j];
            }
        }

        if (movableSize == 0)
        {
            Debug.Log("this unit flashed error = " + uid);
            return;
        }
        if (movableSize == 1)
        {
            RegisterMoveUnit(uid, movableSteps[0], movableSteps[0]);
        }
        else
        {
            // Shows up to three options, with -1 in unused slots; the chosen value comes back
            // through ActionTouchedMultiDice.
            units[uid].ShowMessage(movableSteps[0], movableSteps[1], movableSteps[2]);
        }
    }

    public void ActionTouchedMultiDice(int uid, int step)   
    {
        units[uid].DisableMessage();
        RegisterMoveUnit(uid, step, step);
    }
    
    public void TurnOffFlashing()
    {
        for (int i=0; i<units.Length; i++)
        {
            HighlightableObject ho = units[i].GetComponentInChildren<HighlightableObject>();
            if (ho != null)
            {
                ho.FlashingOff();
            }
        }
    }

    public void InitPlayer()
    {
        bKilledOppoToken = false;
        // Always four entries, all -1, so every token starts in base.
        currentPosOfUnit = new int[4];
        for (int i = 0; i < currentPosOfUnit.Length; i++)
        {
            currentPosOfUnit[i] = -1;
        }
        for (int i=0; i<units.Length;i++)
        {
        }
    }

    public void MoveUnit(int uid, int step, bool enteringHome, bool jointslave = false)
    {
        Debug.Log("Can Enter: " + enteringHome);
        units[uid].DisableMessage();
        // The path starts on the square after the current one, so a token leaving base at -1 lands
        // first on route index 0.
        Transform[] positions = new Transform[step];
        int nextPosWillMove = currentPosOfUnit[uid] + 1;
        for (int i = 1; i <= step; i++)
        {
            if(enteringHome)
            {
                units[uid].bEnteringHome = true;
                // Entering home skips route index 51 and goes from 50 straight to 52, the same
                // skip UpdateUnitInfo applies to the stored position.
                if(nextPosWillMove == 51)
                {
                    nextPosWillMove = 52;
                }
                positions[i - 1] = route.positions[nextPosWillMove];
                nextPosWillMove++;
                continue;
            }
            if (nextPosWillMove >= 52)
            {
                nextPosWillMove -= 52;
            }
            positions[i - 1] = route.positions[nextPosWillMove];
            nextPosWillMove++;
        }
        units[uid].StartMove(positions,jointslave);
    }

    void Update()
    {

    }

    public void InitedUnit(int uid)
    {
        currentPosOfUnit[uid] = -1;
    }
}
