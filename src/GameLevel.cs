/*
 * Runs one round of the falling-character game on a width-by-height grid whose row 0 is the bottom
 * row. Update works in phases. The active piece falls under touch control, lands through markBoard
 * and is queued in checkList. check and findComb then match landed pieces against each character's
 * combination patterns, hide the consumed pieces and, after a short animation delay, place the
 * merged character. Characters that meet gameTarget go to deleteEls, updateDelete removes them,
 * and checkFalls drops whatever lost support into fallEls. The board array, wordList and these
 * queues are shared by all phases, and a new piece spawns only when all of them are settled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLevel : MonoBehaviour
{
    public GameManager gameManager;
    public WordObject holdWordDisplay;
    /// <summary>
    /// Pixel size of one cell; every conversion between grid coordinates and local positions
    /// multiplies or divides by it.
    /// </summary>
    public int girdSize = 100;
    public int width = 6;
    public int height = 9;
    /// <summary>
    /// Set by markBoard when a piece lands and cleared by initWords; Update uses it to run
    /// combination checks and to decide when to spawn the next piece.
    /// </summary>
    public bool curComplete = false;
    /// <summary>
    /// Upcoming pieces; addRandomWords refills it from levelStartChars whenever one or fewer
    /// remain, so the next-piece preview has an entry to show.
    /// </summary>
    public Queue<string> nextWords = new Queue<string>();
    public List<string> levelStartChars = new List<string>();
    public Transform wordRoot;
    public Transform brushRoot;
    public GameObject wordPrefab;
    public GameObject positionTipPrefab;
    public int bestScoreWhenStart = 0;
    public GridPanel gridPanel;
    /// <summary>
    /// Fall speed in local units per second. It is negative because rows count upward from the
    /// bottom, so falling lowers y. curSpeed is what the active piece uses, and SpeedUpFall raises
    /// it tenfold.
    /// </summary>
    public int speed = -150;
    public int curSpeed = -150;
    /// <summary>
    /// Spawn position in cells; drawWord multiplies it by girdSize.
    /// </summary>
    public float spawnX = 150;
    public float spawnY = -49;
    /// <summary>
    /// Shared placeholder stored in every locked cell; it makes the cell count as occupied, while
    /// boardPos reports it as holding no character.
    /// </summary>
    public WordObject blockWord;
    private string curWord;
    public WordObject _curWordEl;
    public bool isGameStart;
    public bool isGameOver;
    public bool isPause;
    public AudioSource moveSound;
    public AudioSource speedupFallSound;
    /// <summary>
    /// Column the active piece is heading to; SetTargetXGrid returns early when asked for this same
    /// column.
    /// </summary>
    private int targetXGrid;
    /// <summary>
    /// Pieces dropping after removals; falls moves them at base speed, independent of the player.
    /// </summary>
    private List<WordObject> fallEls = new List<WordObject>();
    /// <summary>
    /// Every character placed on the board, with locked cells excluded; checkFalls scans it for
    /// unsupported pieces.
    /// </summary>
    private List<WordObject> wordList = new List<WordObject>();
    /// <summary>
    /// Landed or newly merged pieces waiting to be tested for combinations; checkWords always takes
    /// them from the front.
    /// </summary>
    public List<WordObject> checkList = new List<WordObject>();
    /// <summary>
    /// Pieces to remove on the next updateDelete; findComb and checkFalls also skip anything listed
    /// here.
    /// </summary>
    public List<WordObject> deleteEls = new List<WordObject>();
    public GameUI gameUI;
    /// <summary>
    /// Flat grid indexed x + y * width, with y = 0 the bottom row; null means the cell is empty.
    /// </summary>
    private WordObject[] board;
    public GameTarget gameTarget;
    public CombineAnimation combineAnimationPrefab;
    public AudioSource combineSound;
    public AudioSource pinyinBubbleSound;
    public AudioSource fitSound;
    /// <summary>
    /// Merged characters waiting for the combine animation to finish before they are placed.
    /// </summary>
    List<WordInfo> newEls = new List<WordInfo>();
    bool isFallingAnm = false;
    /// <summary>
    /// Seconds left of the combine animation; while positive, Update does nothing but count down.
    /// </summary>
    float anmTime;

    /// <summary>
    /// Shows a hint marker at a grid cell. The animator runs at a random speed between 0.8 and 1,
    /// and the marker is destroyed after 2 / speed seconds, so a slower marker lives longer: speed
    /// 0.8 gives 2.5 seconds.
    /// </summary>
    public void createPositionTip(Vector2 position)
    {
        var tip = GameObject.Instantiate(positionTipPrefab);
        tip.transform.SetParent(brushRoot);
        tip.transform.localPosition = new Vector2(position.x * girdSize, position.y * girdSize);
        float speed = UnityEngine.Random.Range(0.8f, 1);
        tip.GetComponent<Animator>().speed = speed;
        GameObject.Destroy(tip, 2 / speed);
    }
    /// <summary>
    /// Collects every empty cell that rests on the floor or on an occupied cell, i.e. where a
    /// dropped piece could come to rest; locked cells count as support. Example: a column with rows
    /// 0 and 1 filled yields its row 2. A column with a gap can contribute more than one cell.
    /// </summary>
    private Vector2[] findBottomEmpty()
    {
        List<Vector2> result = new List<Vector2>();

        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                if (!isCollision(i, j))
                {
                    if (j == 0 || isCollision(i, j - 1))
                    {
                        result.Add(new Vector2(i, j));
                    }
                }
            }
        }
        return result.ToArray();
    }
    /// <summary>
    /// Tries the character at each resting cell and keeps the cell if any merge findComb would form
    /// there produces a character gameTarget includes; the break adds each cell at most once.
    /// </summary>
    private Vector2[] getCombAblePositions(GameCharacter word)
    {
        var bottomEmptyGrid = findBottomEmpty();
        var result = new List<Vector2>();
        for (int i = 0; i < bottomEmptyGrid.Length; i++)
        {
            var pos = bottomEmptyGrid[i];
            var combs = findComb(word, (int)pos.x, (int)pos.y);
            for (int j = 0; j < combs.Length; j++)
            {
                if (gameTarget.include(combs[j].equation._char))
                {
                    result.Add(pos);
                    break;
                }
            }
        }
        return result.ToArray();
    }

    private void createCombAbleTip(GameCharacter word)
    {
        var combAbleTips = getCombAblePositions(word);
        for (int i = 0; i < combAbleTips.Length; i++)
        {
            var tipPos = combAbleTips[i];
            createPositionTip(tipPos);
        }
    }
    /// <summary>
    /// Pausing disables the component, which stops Unity from calling Update until gameContinue
    /// enables it again.
    /// </summary>
    void gameContinue()
    {
        enabled = true;
    }
    void gamePause()
    {
        enabled = false;
    }
    /// <summary>
    /// Snapshots GameManager.bestScore before this round, because the score setter overwrites it
    /// whenever the round's score exceeds it.
    /// </summary>
    public void init(bool play)
    {
        bestScoreWhenStart = GameManager.bestScore;
        if (play)
        {
            this.play();
        }
    }
    /// <summary>
    /// Builds the grid and locks the cells outside the level's playable area. The array is always
    /// width * height; only the open region shrinks. A levelHeight of 0 means full height. When the
    /// width is unrestricted and the height is full, every cell is open and the method returns
    /// early.
    /// </summary>
    public void initBoard(int levelWidth, int levelHeight)
    {
        board = new WordObject[width * height];
        // One disabled WordObject with word "0" is shared by all locked cells; SetWord later
        // reuses it through blockWord.
        WordObject blockModel = new GameObject().AddComponent<WordObject>();
        blockModel.enabled = false;
        blockModel.word = "0";
        this.blockWord = blockModel;
        if (levelHeight == 0)
        {
            levelHeight = height;
        }
        if (levelWidth <= 0)
        {
            levelWidth = width;
        }

        if (levelWidth <= 0 || levelWidth >= width)
        {
            if (levelHeight >= height)
            {
                gridPanel.CreateAllGrid();
                return;
            }

        }

        // The side margins are split with the extra column on the left. Example: width 6 and
        // levelWidth 3 give beginX 2 and endX 1, so columns 0-1 and 5 are locked and columns 2-4
        // are open. beginY locks bottom rows, so the open area is the top levelHeight rows: height
        // 9 with levelHeight 6 locks rows 0-2.
        int beginX = Mathf.CeilToInt((width - levelWidth) / 2f);
        int endX = Mathf.FloorToInt((width - levelWidth) / 2f);
        int beginY = height - levelHeight;
        for (int i = 0; i < beginX; i++)
        {
            for (int j = 0; j < height; j++)
            {
                this.gridPanel.CreateBlockGrid(i, j);
                board[i + j * width] = blockModel;
            }
        }

        for (int i = width - endX; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                this.gridPanel.CreateBlockGrid(i, j);
                board[i + j * width] = blockModel;
            }
        }
        for (int i = beginX; i < width - endX; i++)
        {
            for (int j = 0; j < beginY; j++)
            {
                this.gridPanel.CreateBlockGrid(i, j);
                board[i + j * width] = blockModel;
            }
            for (int j = beginY; j < height; j++)
            {
                this.gridPanel.CreateGrid(i, j);
            }
        }
    }
    /// <summary>
    /// Spawns the next piece. Refilling while one or fewer words remain means Peek after Dequeue has
    /// a next word for the preview, provided levelStartChars is not empty.
    /// </summary>
    private void initWords()
    {
        curComplete = false;
        print(nextWords.Count);
        while (nextWords.Count <= 1)
        {
            addRandomWords();
        }
        print(nextWords.Count);
        curWord = nextWords.Dequeue();
        string nextWord = nextWords.Peek();
        gameManager.nextWord.text = nextWord;
        gameManager.nextWordPinyin.text = GameCharacter.GetPinyinString(GameSetting.singleton.getPinyin(nextWord));
        // Resets any fast fall held over from the previous piece.
        curSpeed = speed;
        var newEl = drawWord(spawnX * girdSize, spawnY * girdSize, curWord);
        // If a touch is already held, the drag origin is rebased on the new piece, so the ongoing
        // drag does not shift it by the previous piece's offset.
        if (gameManager.touched && curWordEl)
        {
            wordXInTouchStart = curWordEl.x;
            touchStartPosition = gameManager.touchPositionInWorld;
        }
        Achievements.FallWord(curWord);
        createCombAbleTip(newEl.character);
    }
    /// <summary>
    /// Assigning a piece highlights it at 70% opacity and restores the previous piece to full
    /// opacity; assigning null on landing just restores the landed piece.
    /// </summary>
    public WordObject curWordEl
    {
        get
        {
            return _curWordEl;
        }
        set
        {
            if (value)
            {
                value.block_foreground.color = new Color(1, 1, 1, 0.7f);
            }
            if (_curWordEl)
            {
                _curWordEl.block_foreground.color = new Color(1, 1, 1, 1);
            }
            _curWordEl = value;
        }
    }
    /// <summary>
    /// Creates the active piece at pixel coordinates and aligns both its column and targetXGrid to
    /// the cell containing x, so SetTargetXGrid starts from a consistent state.
    /// </summary>
    public WordObject drawWord(float x, float y, string word)
    {
        var character = GameSetting.singleton.getCharacter(word);
        Color wordColor = getColor(character);
        this.curWordEl = createSquare(x, y, wordColor, character, false);
        curWordEl.x = Mathf.FloorToInt(x / girdSize);
        targetXGrid = Mathf.FloorToInt(x / girdSize);
        return curWordEl;

    }
    /// <summary>
    /// Places one cell of the level layout. null, "*" or "0" make a locked cell holding the shared
    /// blockWord, which is not added to wordList. Anything else becomes a character on the board,
    /// and isLock keeps checkFalls from ever dropping it.
    /// </summary>
    public WordObject SetWord(int x, int y, string word, bool isLock)
    {
        print("SetWord " + x + "," + y + " " + word);
        if (word == null || word == "*" || word == "0")
        {
            this.gridPanel.CreateBlockGrid(x, y);
            board[x + y * width] = blockWord;
            return blockWord;
        }
        var character = GameSetting.singleton.getCharacter(word);
        Color wordColor = getColor(character);
        WordObject wordObject = createSquare(x * girdSize, y * girdSize, wordColor, character, false);
        wordObject.lockPosition = isLock;
        markBoard(x, y, wordObject);
        return wordObject;
    }
    WordObject createSquareByInfo(WordInfo info, bool createPinyin)
    {
        return createSquare(info.x * girdSize, info.y * girdSize, info.color, GameSetting.singleton.getCharacter(info.word), createPinyin);
    }
    /// <summary>
    /// Instantiates a character tile at local pixel position (x, y). Only merged characters pass
    /// createPinyin, which shows the pinyin bubble above the tile and plays the character's effect
    /// if it has one.
    /// </summary>
    WordObject createSquare(float x, float y, Color color, GameCharacter word, bool createPinyin)
    {
        Debug.Log("createSquare " + x + " " + y + " " + color + " " + word._char);
        var newEl = GameObject.Instantiate(wordPrefab);
        newEl.transform.parent = wordRoot;
        newEl.transform.localPosition = new Vector2(x, y);
        WordObject wordEl = newEl.GetComponent<WordObject>();
        // targetX starts at the spawn x, so the piece has no pending horizontal move.
        wordEl.targetX = x;
        wordEl.character = word;
        wordEl.text.text = word._char;
        wordEl.word = word._char;
        print(newEl.transform.position);
        if (createPinyin)
        {
            gameManager.pinyinManager.CreatePinyinShow(word.pinyin, newEl.transform.position + new Vector3(0, girdSize / 2), pinyinBubbleSound);
            if (word.effect != null)
            {
                BlockEffectManager.singleton.PlayEffect(newEl.transform.position, word.effect);
            }
        }

        return wordEl;
    }

    Color getColor(GameCharacter word)
    {
        return Color.white;
    }
    /// <summary>
    /// Appends one shuffled copy of levelStartChars to the queue by swapping each slot with a
    /// random one, so each refill deals every entry of levelStartChars once.
    /// </summary>
    void addRandomWords()
    {
        print("addRandomWords");
        var temp = this.levelStartChars.ToArray();
        print("shuffle " + temp.Length);
        for (int i = 0; i < temp.Length; i++)
        {
            int k = Mathf.FloorToInt(UnityEngine.Random.value * temp.Length);
            string t = temp[k];
            temp[k] = temp[i];
            temp[i] = t;
        }

        foreach (string i in temp)
        {
            nextWords.Enqueue(i.ToString());
        }
    }
    /// <summary>
    /// initWords runs first, so the first piece exists before Update starts processing the round.
    /// </summary>
    public void play()
    {
        initWords();
        isGameStart = true;
    }
    /// <summary>
    /// Given a blocked next position, returns the row the piece rests on: row 0 when it would pass
    /// below the floor, otherwise the row above the occupied cell. Example with girdSize 100: a
    /// next y of 230 lies in row 2; if that cell is filled, the piece rests in row 3 at y 300.
    /// </summary>
    int checkMoveLimit(float x, float y)
    {
        int gridX = coordMap(x);
        int gridY = coordMap(y);
        if (y < 0)
        {
            return 0;
        }
        if (board[gridX + gridY * width])
        {
            return gridY + 1;
        }

        Debug.LogError("error in checkMoveLimit " + x + " " + y);
        return 0;
    }
    public void MoveLeft()
    {
        if (curWordEl)
        {
            SetTargetXGrid(targetXGrid - 1);
        }
    }
    public void MoveRight()
    {
        if (curWordEl)
        {
            SetTargetXGrid(targetXGrid + 1);
        }
    }
    /// <summary>
    /// Moves the active piece one column at a time toward target and stops at the first column that
    /// is blocked or off the grid. It tests both the row of the piece's bottom edge and the row 0.6
    /// cells higher, because a falling piece straddles two rows. The upper test is skipped while
    /// that row is above the grid. The move sound plays once if at least one step succeeded.
    /// </summary>
    bool SetTargetXGrid(int target)
    {
        if (targetXGrid == target) return false;
        var wordObject = curWordEl;
        int sign = (int)Mathf.Sign(target - wordObject.x);
        bool success = false;
        int bottom = coordMap(wordObject.postion.y);
        int top = coordMap(wordObject.postion.y + 0.6f * girdSize);
        while (wordObject.x != target && checkGridMove(wordObject.x + sign, bottom) && (top < height ? checkGridMove(wordObject.x + sign, top) : true))
        {
            wordObject.x += sign;

            targetXGrid = wordObject.x;
            wordObject.MoveToTargetX(targetXGrid * girdSize);
            success = true;
        }
        if (success)
        {
            moveSound.Play();
        }
        return success;
    }
    /// <summary>
    /// Advances the active piece by move, which is negative (downward). When the cell it would
    /// enter is blocked, the piece snaps to the resting row from checkMoveLimit, is recorded on the
    /// board, is queued for combination checks, and is released so Update can spawn the next piece.
    /// </summary>
    void fall(float move)
    {
        Vector2 nextPosition = curWordEl.postion;
        nextPosition.y += move;

        // Only the piece's own column is tested; the floor of the new y picks the row, so the
        // piece stops as soon as its bottom edge would enter an occupied cell.
        if (checkMove(curWordEl.x * girdSize, nextPosition.y))
        {
            curWordEl.postion = nextPosition;
        }
        else
        {
            int limit = checkMoveLimit(curWordEl.x * girdSize, nextPosition.y);
            nextPosition.y = limit * girdSize;
            curWordEl.postion = nextPosition;
            markBoard(curWordEl.x, limit, curWordEl);
            Debug.Log("fall this.checkList add" + curWordEl);
            checkList.Add(curWordEl);
            curWordEl = null;
        }
    }

    /// <summary>
    /// Uses the same landing logic as fall for pieces dropped by checkFalls; each lands on its own
    /// and curWordEl is untouched.
    /// </summary>
    void falls(float speed = 0.5f)
    {

        for (int i = 0; i < fallEls.Count; i++)
        {
            WordObject wordObject = fallEls[i];
            Vector2 nextPosition = wordObject.postion;
            nextPosition.y += speed;

            if (checkMove(wordObject.x * girdSize, nextPosition.y))
            {
                wordObject.postion = nextPosition;
            }
            else
            {
                int limit = checkMoveLimit(wordObject.x * girdSize, nextPosition.y);
                nextPosition.y = limit * girdSize;
                wordObject.postion = nextPosition;


                markBoard(wordObject.x, limit, wordObject);
                Debug.Log("falls this.checkList add" + wordObject);
                checkList.Add(wordObject);
                fallEls.RemoveAt(i);
                i--;
            }

        }

    }

    void addWord(WordObject wordObject)
    {
        wordList.Add(wordObject);
        Debug.Log("wordList add " + wordObject + " " + wordList.Count);
    }
    void removeWord(WordObject wordObject)
    {
        var i = wordList.IndexOf(wordObject);
        if (i >= 0)
        {
            wordList.RemoveAt(i);
            Debug.Log("wordList remove " + wordObject + " " + wordList.Count);
        }
        else
        {
            Debug.LogError("wordList remove fail " + wordObject + " " + wordList.Count);
        }
    }
    /// <summary>
    /// Records a landed piece at (x, y) and adds it to wordList. A row at or above height means the
    /// piece came to rest above the top row, which loses the round. Otherwise the cell is written,
    /// and curComplete tells Update to run checks.
    /// </summary>
    void markBoard(int x, int y, WordObject word)
    {
        word.x = x;
        word.y = y;

        Debug.Log("markBoard " + word);
        addWord(word);
        if (y >= height)
        {
            onGameFail();
        }
        else
        {
            board[x + y * width] = word;
            curComplete = true;
            Debug.Log("this.curComplete = true");
        }
        printBoard();
    }
    void CheckBestScore()
    {
        Debug.Log("checkBestScore");
    }
    /// <summary>
    /// The isGameOver guard makes failure and success fire only once, and Update stops as soon as
    /// the flag is set.
    /// </summary>
    void onGameFail()
    {
        Debug.Log("onGameFail");
        if (isGameOver) return;
        isGameOver = true;
        gameUI.OnGameFail();
    }
    public void onGameSucceed()
    {
        Debug.Log("onGameSucceed");
        if (isGameOver) return;
        isGameOver = true;
        gameManager.onGameSucceed();
        gameUI.OnGameSucceed();
    }
    /// <summary>
    /// Converts pixel coordinates to a cell and reports whether that cell is inside the grid and
    /// empty; locked cells count as occupied.
    /// </summary>
    bool checkMove(float x, float y)
    {
        int lx = coordMap(x);

        int ly = coordMap(y);
        if (isOutOfBoard(lx, ly) || isCollision(lx, ly))
        {
            return false;
        }

        return true;
    }
    bool checkGridMove(int x, int y)
    {
        if (isOutOfBoard(x, y) || isCollision(x, y))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Indexes the array directly, so callers must pass coordinates inside the grid.
    /// </summary>
    bool isCollision(int x, int y)
    {
        if (board[x + y * width] != null)
        {
            return true;
        }
        return false;
    }
    bool isOutOfBoard(int x, int y)
    {
        if (x < 0 || x >= width || y < 0 || y >= height)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Floors pixel values to cells, so negative values map to negative rows: -20 becomes -1, which
    /// checkMoveLimit treats as the floor.
    /// </summary>
    int coordMap(float x)
    {
        return Mathf.FloorToInt(x / girdSize);
    }
    /// <summary>
    /// Reads slot x of a rectangular pattern, row-major with width lines[0].Length: with width 2, x
    /// = 3 is row 1, column 1. A '\0' char and the digit '0' both come back as "0", the don't-care
    /// marker.
    /// </summary>
    string readLines(string[] lines, int x)
    {
        var word = (lines[Mathf.FloorToInt(x / lines[0].Length)][x % lines[0].Length]);
        if (word != 0)
        {
            return word.ToString();
        }
        else
        {
            return "0";
        }

    }

    /// <summary>
    /// Returns the piece at a cell, or null both outside the grid and for locked cells, so findComb
    /// treats locked cells like empty ones.
    /// </summary>
    WordObject boardPos(int x, int y)
    {
        if (x < 0 || x >= width || y < 0 || y >= height) return null;
        var result = board[x + y * width];
        if (result != blockWord)
        {
            return result;
        }
        else
        {
            return null;
        }

    }
    /// <summary>
    /// Out-of-range coordinates are ignored; Update relies on this by moving a replaced piece to
    /// (-1, -1) before it is deleted.
    /// </summary>
    void clearBoard(int x, int y)
    {
        Debug.Log("clearBoard " + x + " y:" + y);
        if (x < 0 || x >= width || y < 0 || y >= height) return;
        board[x + y * width] = null;
        printBoard();
    }
    /// <summary>
    /// One possible merge: the board pieces it consumes besides the new piece, and the character it
    /// produces.
    /// </summary>
    struct FindCombResult
    {
        public WordObject[] matchWordObjects;
        public GameCharacter equation;
    }
    /// <summary>
    /// Finds the merges the character would form if placed at (curX, curY). Each combTo entry holds
    /// a pattern with rows separated by ';', reversed so row 0 is the bottom row, as on the board.
    /// For every slot that holds this character, the pattern is anchored so that slot sits on
    /// (curX, curY), and each other non-"0" slot must hold the same word on the board. Example:
    /// pattern "AB" with B at (3, 0) requires A at (2, 0).
    /// </summary>
    FindCombResult[] findComb(GameCharacter curWordEl, int curX, int curY)
    {
        string curWord = curWordEl._char;
        var combTo = curWordEl.combTo;
        var result = new List<FindCombResult>();
        for (int i = 0; i < combTo.Count; i++)
        {
            var pair = combTo[i];
            var totalWord = pair._char;
            var comb = pair.comb;
            var rowsStrings = comb.Split(';');
            // These locals shadow the board's width and height only inside this loop; the code
            // after the loop uses the board dimensions again.
            var height = rowsStrings.Length;
            var width = rowsStrings[0].Length;
            Array.Reverse(rowsStrings);
            for (int rp = 0; rp < height * width; rp++)
            {
                if (readLines(rowsStrings, rp) == curWord)
                {
                    bool success = true;
                    List<WordObject> matchWordObjects = new List<WordObject>();
                    for (int mp = 0; mp < height * width; mp++)
                    {

                        if (mp != rp)
                        {
                            var boardWordObject = boardPos(curX - (rp % width) + (mp % width), curY - (Mathf.FloorToInt(rp / width)) + (Mathf.FloorToInt(mp / width)));
                            string boardWord = boardWordObject ? boardWordObject.word : "0";
                            string compWord = readLines(rowsStrings, mp);
                            if (compWord == "0") continue;
                            if (compWord != boardWord)
                            {
                                success = false;
                                break;
                            }
                            else
                            {
                                if (boardWordObject)
                                {
                                    matchWordObjects.Add(boardWordObject);
                                }


                            }
                        }
                    }
                    if (success)
                    {
                        // Sorting by index puts the lowest-index piece first; checkWords places
                        // the merged character on that piece's cell.
                        matchWordObjects.Sort((WordObject x, WordObject y) => { return x.index - y.index; });
                        result.Add(new FindCombResult() { matchWordObjects = matchWordObjects.ToArray(), equation = totalWord });
                    }
                }
            }


        }
        // Larger merges are tried first and accepted greedily. A merge is dropped if any of its
        // pieces is already used by an accepted merge or is waiting for deletion, so each board
        // piece joins at most one merge.
        result.Sort((FindCombResult x, FindCombResult y) => { return y.matchWordObjects.Length - x.matchWordObjects.Length; });
        var saveResult = new List<FindCombResult>();
        var boardSaved = new bool[width * height];
        for (int i = 0; i < result.Count; i++)
        {
            var thisFindCombResult = result[i];
            var boardSplitByThis = new bool[width * height];
            var matchWords = thisFindCombResult.matchWordObjects;
            bool canUse = true;
            for (int j = 0; j < matchWords.Length; j++)
            {
                var matchWord = matchWords[j];
                if (boardSaved[matchWord.x + matchWord.y * width] || deleteEls.IndexOf(matchWord) >= 0)
                {
                    canUse = false;
                    break;
                }
                else
                {
                    boardSplitByThis[matchWord.x + matchWord.y * width] = true;
                }
            }
            if (canUse)
            {
                for (int j = 0; j < width * height; j++)
                {
                    boardSaved[j] = boardSaved[j] || boardSplitByThis[j];
                }
                saveResult.Add(result[i]);
            }
        }
        return saveResult.ToArray();
    }
    /// <summary>
    /// Tests the front of checkList for merges. When any are found, the tested piece and every
    /// consumed piece are hidden and queued for deletion, and one combine animation runs per merge.
    /// Each merged character is queued at the first consumed piece's cell, and anmTime then holds
    /// Update for 0.8 seconds before those characters are placed. The tested entry is removed in
    /// every case, so check always finishes.
    /// </summary>
    void checkWords(List<WordInfo> newEls)
    {
        var curWordEl = checkList[0];
        int wordCounter = 0;
        var combs = findComb(curWordEl.character, curWordEl.x, curWordEl.y);
        if (combs.Length > 0 && deleteEls.IndexOf(curWordEl) < 0)
        {
            // Forming two or three merges with one piece unlocks an achievement.
            if (combs.Length == 2)
            {
                Achievements.UnlockAchievement("这把我觉得你能赢");
            }
            else if (combs.Length == 3)
            {
                Achievements.UnlockAchievement("你现在全场领先");
            }
            combineSound.PlayDelayed(0.3f);
            printBoard();
            anmTime = 0.8f;

            {
                AddToDelete(curWordEl);
                for (int i = 0; i < combs.Length; i++)
                {
                    var thisComb = combs[i];
                    var touchedWords = thisComb.matchWordObjects;
                    var equation = thisComb.equation;
                    wordCounter++;
                    var color = getColor(GameSetting.singleton.getCharacter(equation._char));
                    int wordSize = touchedWords.Length;
                    WordInfo newEl = null;
                    Debug.Log("combine " + wordSize + " - " + curWordEl + "->" + equation._char);
                    var matchWords = new List<WordObject>(touchedWords);
                    matchWords.Add(curWordEl);
                    curWordEl.gameObject.SetActive(false);
                    var ca = GameObject.Instantiate(combineAnimationPrefab);
                    ca.PlayAnimation(matchWords.ToArray(), touchedWords[0], equation._char);
                    for (int j = 0; j < touchedWords.Length; j++)
                    {
                        var touchedWord = touchedWords[j];
                        int x = touchedWord.x;
                        int y = touchedWord.y;
                        Debug.Log("combine " + wordSize + " - " + touchedWord + "->" + equation._char);
                        print("deleteEls.Count" + deleteEls.Count);
                        // Skips a piece that is already queued, so it is never destroyed twice.
                        if (deleteEls.IndexOf(touchedWord) < 0)
                        {
                            AddToDelete(touchedWord);
                            touchedWord.gameObject.SetActive(false);
                        }
                        if (newEl == null)
                        {
                            Debug.Log("new:(" + x + "," + y + ")," + equation._char);

                            newEl = new WordInfo(x, y, color, equation._char);
                            newEl.fromCombineAnimation = ca;
                            newEls.Add(newEl);
                        }
                    }

                }
            }
        }
        Debug.Log("this.checkList remove" + checkList[0]);
        checkList.RemoveAt(0);
    }
    /// <summary>
    /// Finds pieces standing over an empty cell that are neither locked nor waiting for deletion.
    /// For each one, it walks up the column, moving that piece and every piece stacked above it
    /// into fallEls and clearing their cells. The walk stops at a locked piece or at an empty or
    /// locked cell, so a column drops as one stack.
    /// </summary>
    void checkFalls()
    {
        var makeFallList = new List<WordObject>();
        for (int i = 0; i < wordList.Count; i++)
        {
            WordObject wordInfo = wordList[i];
            int x = wordInfo.x;
            int y = wordInfo.y;
            if (y > 0 && !isCollision(x, y - 1) && !wordInfo.lockPosition && deleteEls.IndexOf(wordInfo) == -1)
            {
                makeFallList.Add(wordInfo);
            }
        }
        for (int i = 0; i < makeFallList.Count; i++)
        {
            var thisWordObject = makeFallList[i];
            while (thisWordObject != null)
            {
                if (thisWordObject.lockPosition) break;
                removeWord(thisWordObject);
                Debug.Log("add fallEls x:" + thisWordObject.x + " y:" + thisWordObject.y + " word:" + thisWordObject.word);
                fallEls.Add(thisWordObject);
                clearBoard(thisWordObject.x, thisWordObject.y);
                thisWordObject = boardPos(thisWordObject.x, thisWordObject.y + 1);
            }
        }
    }
    int _score;
    public int score
    {
        get
        {
            return _score;
        }
        // Saves the score as the new best as soon as it exceeds the stored best.
        set
        {
            _score = value;

            if (_score > GameManager.bestScore)
            {
                GameManager.bestScore = _score;
                FileBasedPrefs.SetInt("bestScore", _score);
            }
        }
    }
    #region Input
    /// <summary>
    /// Fast fall is ten times the base speed; the sound plays only on the change from normal speed,
    /// so holding the gesture does not replay it every frame.
    /// </summary>
    public void SpeedUpFall()
    {
        if (curWordEl)
        {
            if (curSpeed == speed)
            {
                speedupFallSound.Play();
            }

            curSpeed = speed * 10;
        }
    }
    public void SpeedUpFallRelease()
    {
        if (curWordEl)
        {
            curSpeed = speed;
        }
    }
    bool lastTouched;
    int wordXInTouchStart;
    Vector2 touchStartPosition;
    /// <summary>
    /// Turns a touch drag into control. A drag of more than 200 units downward from its start
    /// triggers fast fall. Otherwise the horizontal offset becomes whole-cell steps from the column
    /// the piece had when the touch began. Example with girdSize 100: +250 gives 2 columns right,
    /// and -50 gives none. Releasing the touch resets the speed only on mobile platforms.
    /// </summary>
    void updateInput()
    {
        Vector2 touchPosition = gameManager.touchPositionInWorld;
        if (!lastTouched && gameManager.touched)
        {
            touchStartPosition = touchPosition;
            wordXInTouchStart = curWordEl.x;
        }
        if (gameManager.touched)
        {
            if (touchPosition.y - touchStartPosition.y < -200)
            {
                SpeedUpFall();
            }
            else
            {
                SpeedUpFallRelease();
                float horizontalChange = touchPosition.x - touchStartPosition.x;
                int step = Mathf.FloorToInt(Mathf.Abs(horizontalChange) / girdSize);
                SetTargetXGrid(wordXInTouchStart + step * (int)Mathf.Sign(horizontalChange));
            }
        }
        else
        {
            if (Application.isMobilePlatform)
            {
                curSpeed = speed;
            }

        }
        lastTouched = gameManager.touched;

    }
    #endregion
    /// <summary>
    /// Applies pending removals: it destroys each object, empties its cell and drops it from
    /// wordList. The cells are cleared first so that check sees the new layout and checkFalls finds
    /// the gaps.
    /// </summary>
    void updateDelete()
    {
        for (int i = 0; i < deleteEls.Count; i++)
        {
            var word = deleteEls[i];
            GameObject.Destroy(word.gameObject);
            clearBoard(word.x, word.y);
            removeWord(word);
        }
        deleteEls.Clear();
        check();
        checkFalls();
    }
    /// <summary>
    /// Runs one phase per frame in priority order: finish the combine animation, drop falling
    /// pieces, wait out a target change, and otherwise let the player move and fall. None of it
    /// runs before play, after the round ends or while paused.
    /// </summary>
    private void Update()
    {
        float deltaTime = Time.deltaTime;
        if (!isGameStart) return;
        if (isGameOver) return;
        if (isPause) return;
        if (anmTime > 0)
        {

            anmTime -= deltaTime;
            if (anmTime <= 0)
            {
                for (int i = 0; i < newEls.Count; i++)
                {
                    var info = newEls[i];
                    var newEl = createSquareByInfo(info, true);
                    // bp is the first consumed piece, which stays on the board until updateDelete;
                    // the merged character inherits its index and takes its cell.
                    var bp = boardPos(info.x, info.y);
                    newEl.index = bp.index;
                    newEl.x = info.x;
                    newEl.y = info.y;
                    addWord(newEl);
                    Debug.Log("comb markBoard " + newEl);
                    board[info.x + info.y * width] = newEl;
                    if (info.fromCombineAnimation)
                    {
                        GameObject.Destroy(info.fromCombineAnimation.gameObject);
                        info.fromCombineAnimation = null;
                    }
                    printBoard();
                    // Moving the replaced piece off the grid makes clearBoard ignore it in
                    // updateDelete; otherwise it would erase the merged character now in that
                    // cell.
                    bp.x = -1;
                    bp.y = -1;
                    // A merged character that meets the target is cleared; otherwise it is
                    // rechecked so that merges can chain.
                    if (gameTarget.checkTarget(newEl))
                    {
                        fitSound.Play();
                        AddToDelete(newEl);
                    }
                    else
                    {
                        checkList.Add(newEl);
                    }
                    Achievements.UnlockWord(newEl.word);

                }
                newEls = new List<WordInfo>();
                updateDelete();
            }
        }
        else if (fallEls.Count > 0)
        {
            // Dropped pieces always fall at base speed, not at the player's fast-fall speed.
            falls(speed * deltaTime);
        }
        else if (gameTarget.waitTime > 0)
        {
            // When updateTarget reports true, every placed character that now meets the target is
            // removed. It is also taken out of checkList, so no merge is tried with a piece about
            // to vanish.
            if (gameTarget.updateTarget(deltaTime))
            {
                for (int i = 0; i < wordList.Count; i++)
                {
                    var thisWord = wordList[i];
                    if (gameTarget.checkTarget(thisWord))
                    {
                        fitSound.Play();
                        AddToDelete(thisWord);
                        var thisWordIndexInCheckList = checkList.IndexOf(thisWord);
                        if (thisWordIndexInCheckList >= 0)
                        {
                            Debug.Log("updateTarget.checkList remove" + thisWord);
                            checkList.RemoveAt(thisWordIndexInCheckList);
                        }
                    }
                }
                updateDelete();
            }
        }
        else
        {
            updateInput();
            fall(curSpeed * deltaTime);
        }


        // After a landing, merges are checked. The next piece spawns only when nothing is falling,
        // nothing is waiting for deletion and no target wait is running.
        if (curComplete && anmTime <= 0)
        {
            check();
            if (fallEls.Count == 0 && deleteEls.Count == 0 && gameTarget.waitTime <= 0)
            {
                initWords();
            }
        }
    }

    void AddToDelete(WordObject word)
    {
        Debug.Log("Add " + word + " to deleteEls");
        deleteEls.Add(word);
    }

    /// <summary>
    /// Each checkWords call removes one entry, so this loop drains checkList; chained merges add
    /// new entries only later, in Update.
    /// </summary>
    void check()
    {
        while (checkList.Count > 0)
        {
            checkWords(newEls);
        }
    }
    void printBoard()
    {
    }
}
