/*
 * Controls one board token. StartMove stores a path of waypoint transforms and starts Move, which
 * tweens the token to one waypoint every 0.3 seconds. At the last waypoint, Move updates the
 * parent Player's records and notifies GameManager. InitUnit sends the token back to its start and
 * marks it inited after a delay. The token also shows dice choices above itself, shrinks and
 * offsets itself when sharing a square, and sets its texture from JointToken every frame.
 */
using UnityEngine;
using System.Collections;

public class UnitCS : MonoBehaviour {

	/// <summary>
	/// Index into positions of the next waypoint; StartMove resets it to 0.
	/// </summary>
	int posIdx = -1;
	Vector3 CurrentPos;
	Transform NextPos;
	public bool Finished;

	public bool moving = false;
	public bool bCanBeCatched = true;

	public bool bInited;
	public bool bEnteringHome;    
	/// <summary>
	/// A value above zero selects matToken in Update, blocks SetSmallSize, and lowers the
	/// finished-token count that ends the game in Move.
	/// </summary>
	public int JointToken;

	public Transform[] positions;
	public Transform rootMessage;
	public ChooseNumber CNum1;
	public ChooseNumber CNum2;
	public ChooseNumber CNum3;

    public int uID;
	Vector3 v3StartPos;

    public Texture matToken;
    public Texture matNoToken;

	Vector3 v3PrevPos = Vector3.zero;
	/// <summary>
	/// Vector3.down marks "no landing point recorded"; SetNormalSize restores the position only
	/// once Move has stored a real one.
	/// </summary>
	Vector3 v3CurrentPos = Vector3.down;	

	/// <summary>
	/// Caches the start position for InitUnit. When the token has children, it takes the first
	/// child as the dice-choice popup, takes its three ChooseNumber children, and hides the popup.
	/// </summary>
	void Start () {
		NextPos = transform;
		if(transform.childCount > 0)
		{
			rootMessage = transform.GetChild (0);
			CNum1 = rootMessage.GetChild (0).GetComponent<ChooseNumber> ();	
			CNum2 = rootMessage.GetChild (1).GetComponent<ChooseNumber> ();
			CNum3 = rootMessage.GetChild (2).GetComponent<ChooseNumber> ();
			rootMessage.gameObject.SetActive (false);
		}
		v3StartPos = transform.position;
		bCanBeCatched = true;
    }
    int tRemoteUnitId;
    /// <summary>
    /// Length of the path given to StartMove; it is passed to Player.UpdateUnitInfo when the last
    /// step lands.
    /// </summary>
    int moveSteps;
    /// <summary>
    /// When true, Move skips the game-over check, FinishedMove and RefreshStep.
    /// </summary>
    bool bJointSlave;

	public void SetMaterial(bool token){
        if (token)
            GetComponent<MeshRenderer>().materials[0].mainTexture = matToken;
        else
            GetComponent<MeshRenderer>().materials[0].mainTexture = matNoToken;
    }
   
    public void SetNormalSize()
    {
        if (v3CurrentPos != Vector3.down)
            transform.position = v3CurrentPos;
        transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
 
    }
    public void InitUnit()
	{
        v3CurrentPos = Vector3.down;
        SetNormalSize();
        DisableMessage ();
        iTween.MoveTo(gameObject, v3StartPos, 0.1f);		
        // The 0.3-second wait is longer than the 0.1-second tween, so the token is back at
        // v3StartPos before GameManager and Player are updated.
        StartCoroutine (SendInitUpdate (0.3f));
	}
	
	IEnumerator SendInitUpdate(float dt)
	{ 
		yield return new WaitForSeconds (dt);
		GameManager.Instance.UpdateUnitFromArray(gameObject, true);
		GameManager.Instance.UpdateBoard(null);
        transform.parent.GetComponent<Player>().InitedUnit(this.uID);
		
		bCanBeCatched = true;
		JointToken = 0;

		bInited = true;		
		bEnteringHome = false;
	}

	public int GetPlayerIDofUnit(){
		return (transform.parent.GetComponent<Player>().PlayerID);
	}

	/// <summary>
	/// Positions 0, 8, 21, 34 and 47 are star squares where the token can't be caught. The method
	/// sets bCanBeCatched as a side effect and returns whether the token is on one.
	/// </summary>
	public bool IsPositionedStar(int myPos)
	{
		if (myPos == 0 || myPos == 8 || myPos == 21 || myPos == 34 || myPos == 47) {
			bCanBeCatched = false;
			return true;
		} else {
			bCanBeCatched = true;
			return false;
		}
	}

	public void ShowMessage(int num1, int num2, int num3 = -1)
	{
		if (rootMessage == null)
			return;
		CNum1.number = num1;
		CNum2.number = num2;
        // DiceSprites is zero-based, so a die value of 1 uses index 0. Passing num3 as -1 hides
        // the third choice.
        CNum1.GetComponent<SpriteRenderer>().sprite =  GameManager.Instance.DiceSprites[num1 - 1];
        CNum2.GetComponent<SpriteRenderer>().sprite =  GameManager.Instance.DiceSprites[num2 - 1];
        if (num3 != -1)
		{
			CNum3.number = num3;
            CNum3.GetComponent<SpriteRenderer>().sprite = GameManager.Instance.DiceSprites[num3 - 1];
            CNum3.gameObject.SetActive(true);
        } else
			CNum3.gameObject.SetActive(false);
		rootMessage.gameObject.SetActive (true);

        AudioController.SharedInstance().PlayMatchSound();

    }

	public void DisableMessage()
	{
		if(rootMessage != null)
			rootMessage.gameObject.SetActive (false);
	}

    /// <summary>
    /// Ignored while a move is already running. moveSteps keeps the step count reported to the
    /// Player at the end.
    /// </summary>
    public void StartMove(Transform[] t, bool jointslave = false)
    {

        if (moving)
            return;
        bJointSlave = jointslave;
        bInited = false;
        positions = t;
        posIdx = 0;
        moveSteps = t.Length;
        // MovingStarted is reported only while the game status isn't None; the move itself runs
        // either way.
        if (GameManager.Instance.status != GameManager.Status.None)
        {
            GameManager.Instance.MovingStarted(uID, t.Length);
        }
        GameManager.Instance.UpdateUnitFromArray(gameObject, true);
        GameManager.Instance.UpdateBoard(null);
        StartCoroutine(Move(0.3f));
    }
	
	IEnumerator Move(float dt)
	{
		yield return new WaitForFixedUpdate ();
        transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        if (posIdx < positions.Length){

            
            moving = true;
		    CurrentPos = transform.position;
		    NextPos = positions [posIdx];
		
		
		
		    // The count from FinishUnits chooses which child slot of a home waypoint this token
		    // takes, so tokens that reach home sit in separate spots.
		    int finishedUnits = transform.parent.GetComponent<Player>().FinishUnits();
            if(finishedUnits > 3)
            {
                Debug.Log("FinishedUnits: overflow");
            }
		    Transform TNextPos = NextPos;
            // A waypoint with children counts as home: the win effect plays and the game may end.
            if(NextPos.childCount > 0)
            {
                TNextPos = NextPos.GetChild(finishedUnits);
                GameObject effect = Resources.Load("Effects/wineffect") as GameObject;
                GameManager.Instance.bCatchOtherPlayer = true;
                Instantiate(effect, this.transform);
                
                // A joint slave follows a lead token, so the game-over check is left to the lead
                // token, which counts the slave arriving with it.
                if (!bJointSlave)
                {
                    // In QuickMode the first token to reach home ends the game. Otherwise the game
                    // ends when FinishUnits returns 3, or returns 2 while JointToken is above
                    // zero.
                    if (GameInfo.gBetMode == GameInfo.BetMode.QuickMode)
                    {
                        GameManager.Instance.GameOver(GetPlayerIDofUnit());
                    }
                    else if (finishedUnits == 3 || (JointToken > 0 && finishedUnits == 2))
                        GameManager.Instance.GameOver(GetPlayerIDofUnit());
                        
                }
            }
            iTween.MoveTo(gameObject, TNextPos.position, 0.25f);
            AudioController.SharedInstance().PlayMoveSound();
            // Each step waits dt (0.3 s) while the 0.25-second tween runs, so a tween finishes
            // before the next step begins.
            yield return new WaitForSeconds(dt);

		    posIdx++;
            
		
		    // After the last waypoint, the step count is recorded with Player, catchability is
		    // taken from the new position, and the landing point is stored for SetNormalSize.
		    if (posIdx == positions.Length) {		
			    moving = false;
                transform.parent.GetComponent<Player>().UpdateUnitInfo(uID, moveSteps);
                IsPositionedStar (transform.parent.GetComponent<Player>().currentPosOfUnit[uID]);
                v3CurrentPos = transform.position;
                if (GameManager.Instance.status != GameManager.Status.None)
                {
                    GameManager.Instance.UpdateUnitFromArray(gameObject, false);
			        GameManager.Instance.UpdateBoard(gameObject);
                
			        if (!bJointSlave)
			        {
                        GameManager.Instance.FinishedMove(uID, posIdx); 
                        transform.parent.GetComponent<Player>().RefreshStep();
                    }
                }
                else {
                    GameManager.Instance.UpdateUnitFromArray(gameObject, false);
                    GameManager.Instance.UpdateBoard(null);
                }
		    }else 
                StartCoroutine (Move (dt));
        }
	}
	
	/// <summary>
	/// A tap picks this token, but only one of the current player's own while GameManager waits
	/// for a pick.
	/// </summary>
	void OnMouseDown()
	{
		if (GameManager.Instance.status != GameManager.Status.WaitingMultiDice)
			return;
		if (GetPlayerIDofUnit() != GameManager.Instance.MyPlayerID)
			return;
		GameManager.Instance.SelectedUnit(uID);
	}

	// Update is called once per frame
	void Update () {
		if(JointToken > 0)
            SetMaterial(true);
        else
            SetMaterial(false);
    }

	/// <summary>
	/// Offset directions indexed by d as (dx, dy) pairs; for example, d = 1 shifts x by +0.07.
	/// </summary>
	int[] dx = {-1, 1, 0, 0, -1, 1, -1, 1};
	int[] dy = {0, 0, -1, 1, 1,-1, 1, -1};
    public void SetSmallSize(int d)
    {
        if (bInited)
            return;
        if (this.JointToken > 0)
            return;
        if (transform.localScale == new Vector3(0.3f, 0.3f, 0.3f))
            return;

        transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        // Offsets from the recorded landing point rather than the current position, so
        // SetNormalSize can return the token to that exact spot.
        Vector3 v3 = v3CurrentPos;
        v3.x += 0.07f * dx[d];
        v3.y += 0.07f * dy[d];
        transform.position = v3;
    }
}
