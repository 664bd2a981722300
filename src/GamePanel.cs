/*
 * Runs a 6-by-9 board of falling characters, where y = 0 is the bottom row. One character steered
 * by keyboard or touch falls, lands and is checked against each character's combination patterns.
 * A match queues the words it uses for deletion and records new characters that
 * PopNewWordFromCombin creates later and queues for checking again, so combinations can chain.
 * Words pass through the shared grids array and three lists: fallList while dropping, checkList
 * while waiting for a pattern check, and toDeleteWords until UpdateDelete destroys them. Line
 * removal clears a band of rows from the top one downward, letting words above fall between steps
 * while a coroutine plays a flip animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GamePanel : MonoBehaviour
{
    /// <summary>
    /// Side of one cell in local units: grid cell (x, y) sits at (x * 132, y * 132), and
    /// WorldToGridCoord divides by this size to go back.
    /// </summary>
    public const int girdSize = 132;
    public const int width = 6;
    public const int height = 9;
    /// <summary>
    /// New words appear in column 3. Row spawnY is just above the top row: a word landing there
    /// makes AddWord call onGameFail, and canFallNewWord tests the cell below it.
    /// </summary>
    public const int spawnX = 3;
    public const int spawnY = 9;
    public Transform gridRoot;
    public Transform wordRoot;
    public GameObject gridPrefab;
    public GameObject boredWordPrefab;
    public GameObject positionTipPrefab;
    public GameSoundManager gameSoundManager;

    public CombineAnimation combineAnimationPrefab;

    public Transform tipRoot;
    public TextMesh nextWord;
    public WordObject wordPrefab;
    public WordObject blockWordPrefab;
    public PinyinManager pinyinManager;
    /// <summary>
    /// The falling word steered by input. FallNewWord sets it, and it is set to null when it lands,
    /// so UpdateInputMove and SetTargetXGrid must only run while it is set.
    /// </summary>
    public WordObject controlWord { get; private set; }

    /// <summary>
    /// Occupancy per cell, indexed [x, y]. It holds both the words in the words list and the
    /// objects placed by AddBlockWord.
    /// </summary>
    WordObject[,] grids = new WordObject[width, height];
    GameObject[,] gridBackgrounds = new GameObject[width, height];
    /// <summary>
    /// Builds one background per cell so that AddBlockWord can later hide the background under a
    /// block.
    /// </summary>
    private void Awake()
    {
        for (var j = 0; j < height; j++)
        {
            for (var i = 0; i < width; i++)
            {
                gridBackgrounds[i, j] = CreateGrid(i, j);
            }
        }
    }

    List<WordObject> _words = new List<WordObject>();
    public List<WordObject> words { get { return _words; } }

    /// <summary>
    /// Returns early for a word already out of the grid, so calling it twice (as UpdateRemoveLine
    /// and then AddToDelete do) changes nothing. It clears the cell at the word's current x and y,
    /// so these must not change while the word is in the grid.
    /// </summary>
    public void RemoveWord(WordObject word)
    {
        Debug.Log("RemoveWord " + word);
        if (!word.inWorld)
        {
            return;
        }
        words.Remove(word);
        grids[word.x, word.y] = null;
        word.inWorld = false;
    }
    public void AddWord(WordObject word)
    {
        Debug.Log("AddWord " + word);
        // A landing at row spawnY or above means the stack reached the top, so the fail callback
        // runs and the word is not placed.
        if(word.y >= spawnY)
        {
            onGameFail();
            return;
        }
        // Any word already in the cell is taken out first, which keeps words and grids consistent.
        var oldWord = grids[word.x, word.y];
        if (oldWord != null)
        {
            RemoveWord(oldWord);
        }
        grids[word.x, word.y] = word;
        word.inWorld = true;
        words.Add(word);
    }
#region 生成单词
    public bool canFallNewWord { get {
            return !IsCollision(spawnX, spawnY - 1);
        } 
    }
    public void FallNewWord(GameCharacter word)
    {
        // Starts in the top row of the spawn column with no pinyin bubble. Only x is set here; y
        // is worked out from the position when the word lands.
        controlWord = CreateWordObject(spawnX * girdSize, (height - 1) * girdSize, word, false);
        controlWord.x = spawnX;
        targetXGrid = spawnX;
        Achievements.FallWord(word._char);
    }

    public float _controlWordFallSpeedNormal = -150;
    public float controlWordFallSpeedNormal {
        get { return _controlWordFallSpeedNormal; }
        set
        {
            // Speeds are negative for falling. This caps the value at 1000, so even an upward
            // speed cannot exceed 1000 units per second.
            _controlWordFallSpeedNormal = Mathf.Min(1000, value);
        }
    }
    public float controlWordFallSpeedSpeedUp = -1500;
    float controlWordSpeedY { get { return controlWordSpeedUp ? controlWordFallSpeedSpeedUp : controlWordFallSpeedNormal; } }
    public float wordFallSpeed = -300;
    bool _controlWordSpeedUp = false;
    bool controlWordSpeedUp { 
        get { return _controlWordSpeedUp; }
        set
        {
            // The sound plays only when the drop changes from normal to fast, not on every frame
            // that down is held.
            if (_controlWordSpeedUp != value)
            {
                if (value)
                {
                    gameSoundManager.speedupFallSound.Play();
                }
                _controlWordSpeedUp = value;
            }
        }
    }
    public void UpdateInputMove(GameInputData inputData)
    {
        if (inputData.left)
        {
            SetTargetXGrid(targetXGrid - 1);
        }
        if (inputData.right)
        {
            SetTargetXGrid(targetXGrid + 1);
        }
        if (inputData.touched)
        {
            // Dragging more than 200 units downward counts the same as holding down.
            controlWordSpeedUp = inputData.down || inputData.touchedOffset.y < -200;
            if (inputData.touchedStart)
            {
                // The drag is measured from where the touch began, so the starting column is
                // stored once per touch.
                inputData.touchedStartGridX = controlWord.x;
            }
            if (!controlWordSpeedUp)
            {
                // Converts the horizontal drag into whole cells: an offset of -300 gives floor(300
                // / 132) = 2, which is two columns left of the starting column. Steering is
                // ignored during a fast drop.
                var w = Mathf.FloorToInt(Mathf.Abs(inputData.touchedOffset.x) / GamePanel.girdSize);
                SetTargetXGrid(inputData.touchedStartGridX + w * (int)Mathf.Sign(inputData.touchedOffset.x));
            }
        }
        else
        {
            controlWordSpeedUp = inputData.down;
        }
        // Moves down by speed times frame time. If the new bottom edge is in a free cell the word
        // keeps falling; otherwise it lands and control is released.
        var y = controlWordSpeedY * Time.deltaTime;
        var pos = controlWord.postion;
        pos.y += y;
        if (CheckMove(controlWord.x * girdSize, pos.y))
        {
            controlWord.postion = pos;
        }
        else
        {
            FallPositionCheck(controlWord, pos);
            controlWord = null;
        }
    }
    /// <summary>
    /// Floors rather than truncates, so a small negative y such as -5 maps to row -1. IsOutOfPanel
    /// rejects that row, which is how a word stops at the floor.
    /// </summary>
    int WorldToGridCoord(float x) { return Mathf.FloorToInt(x / girdSize); }
    bool IsOutOfPanel(int x, int y)
    {
        if (x < 0 || x >= width || y < 0 || y >= height)
        {
            return true;
        }
        return false;
    }
    bool CheckGridMove(int x, int y)
    {
        if (IsOutOfPanel(x, y) || IsCollision(x, y))
        {
            return false;
        }
        return true;
    }
    bool CheckMove(float x, float y)
    {
        var gridX = WorldToGridCoord(x);
        var gridY = WorldToGridCoord(y);
        if (IsOutOfPanel(gridX, gridY) || IsCollision(gridX, gridY))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Gives the row a blocked word settles in: row 0 below the floor, or the row above the
    /// occupied cell its bottom edge entered. For example, y = 250 over an occupied row 1 gives row
    /// 2. Any other case logs an error and returns 0.
    /// </summary>
    int CheckMoveLimitY(float x, float y)
    {
        var gridX = WorldToGridCoord(x);
        var gridY = WorldToGridCoord(y);
        if (y < 0)
        {
            return 0;
        }
        if (grids[gridX, gridY])
        {
            return gridY + 1;
        }
        Debug.LogError("error in checkMoveLimit " + x + " " + y);
        return 0;
    }
    int targetXGrid;

    /// <summary>
    /// Returns false without moving when the target is unchanged. Otherwise it steps one column at
    /// a time toward the target, stops at the first blocked column, and leaves targetXGrid at the
    /// column actually reached.
    /// </summary>
    bool SetTargetXGrid(int target)
    {
        if (targetXGrid == target)
        {
            return false;
        }
        var signX = (int)Mathf.Sign(target - controlWord.x);
        bool moved = false;

        // A word between rows overlaps two cells: the row of its bottom edge and the row 0.6 of a
        // cell above that edge. At y = 250 these are rows 1 and 2, and both must be free to move
        // sideways. The upper check is skipped when that row lies above the panel.
        var controlWordGridY1 = WorldToGridCoord(controlWord.postion.y);
        var controlWordGridY2 = WorldToGridCoord(controlWord.postion.y + girdSize * 0.6f);
        while (controlWord.x != target && CheckGridMove(controlWord.x + signX, controlWordGridY1) &&
            (controlWordGridY2 < height ? CheckGridMove(controlWord.x + signX, controlWordGridY2) : true)
            )
        {
            controlWord.x += signX;
            targetXGrid = controlWord.x;
            controlWord.MoveToTargetX(targetXGrid * girdSize);
            moved = true;
        }
        if (moved)
        {
            // Plays one move sound per call, however many columns were crossed.
            gameSoundManager.moveSound.Play();
        }
        return moved;
    }
    #endregion
    /// <summary>
    /// Drops every word in fallList at wordFallSpeed. A word that hits something lands and leaves
    /// the list, and i steps back so that RemoveAt does not make the loop skip the next word.
    /// </summary>
    public void UpdateAutoMove()
    {
        for (int i = 0; i < fallList.Count; i++)
        {
            var a = fallList[i];
            var pos = a.postion;
            pos.y += wordFallSpeed * Time.deltaTime;
            if (CheckMove(a.x * girdSize, pos.y))
            {
                a.postion = pos;
            }
            else
            {
                FallPositionCheck(a, pos);
                fallList.RemoveAt(i);
                i--;
                //fall done
            }
        }
    }
    /// <summary>
    /// Snaps a landed word to its resting row, puts it in the grid and queues it for CheckCombin.
    /// The x position is kept as passed in.
    /// </summary>
    void FallPositionCheck(WordObject word, Vector2 position)
    {
        var nPY = CheckMoveLimitY(word.x * girdSize, position.y);
        word.y = nPY;
        position.y = nPY * girdSize;
        word.postion = position;
        AddWord(word);
        Debug.Log("falls this.checkList add" + word);
        checkList.Add(word);
    }

    #region 计算合体&下落
    public List<WordObject> toDeleteWords = new List<WordObject>();
    public List<WordInfo> newWordInfos = new List<WordInfo>();
    public List<WordObject> checkList = new List<WordObject>();
    public List<WordObject> fallList = new List<WordObject>();
    /// <summary>
    /// Empties checkList in arrival order. TryCombin may remove later entries through AddToDelete,
    /// so words already combined away are not checked again.
    /// </summary>
    public void CheckCombin()
    {
        while (checkList.Count > 0)
        {
            var wordEl = checkList[0];
            checkList.RemoveAt(0);
            TryCombin(wordEl);
        }
    }
    /// <summary>
    /// Destroys the queued words. RemoveWord does nothing for words that AddToDelete already took
    /// out of the grid.
    /// </summary>
    public void UpdateDelete()
    {
        // 移除
        for (int i = 0; i < toDeleteWords.Count; i++)
        {
            var el = toDeleteWords[i];
            RemoveWord(el);
            Destroy(el.gameObject);
        }
        toDeleteWords.Clear();
    }

    ///** 检查下落 */
    public int CheckFalls()
    {
        // Finds words that have an empty cell below and are neither locked nor queued for
        // deletion; row 0 never qualifies. Candidates are gathered before any change because
        // RemoveWord edits words during the second loop.
        var temp = new List<WordObject>();
        for (int i = 0; i < words.Count; i++)
        {
            var word = words[i];
            var x = word.x;
            var y = word.y;
            var bottomY = y - 1;
            if (bottomY >= 0 && !IsCollision(x, bottomY) && !word.lockPosition && toDeleteWords.IndexOf(word) < 0
                 )
            {
                temp.Add(word);
            }
        }
        for (int i = 0; i < temp.Count; i++)
        {
            var el = temp[i];
            // 开始移动
            while (el != null)
            {
                if (el.lockPosition)
                {
                    break;
                }
                RemoveWord(el);
                Debug.Log("add fallEls " + "x:" + el.x + " y:" + el.y + " word:" + el.word);
                fallList.Add(el);
                // Climbs the column from the falling word. It stops at an empty cell, at an object
                // GetWord rejects, or at a locked word.
                el = GetWord(el.x, el.y + 1);
            }
        }
        // The count includes words that were already falling before this call.
        return fallList.Count;
    }
    //检查x，y格子是否可以放单词
    public bool IsCollision(int x, int y)
    {
        return grids[x, y] != null;
    }
    /// <summary>
    /// Returns null off the panel, for empty cells and for objects whose IsWord is false. Only real
    /// words can therefore join a combination or a column fall.
    /// </summary>
    public WordObject GetWord(int x, int y)
    {
        if (x < 0 || x >= width || y < 0 || y >= height)
        {
            return null;
        }
        var word = grids[x, y];

        return word && word.IsWord ? word : null;
    }
    /// <summary>
    /// One pattern match: the neighbouring words it uses, sorted by index, and the character they
    /// form. The word being checked is not in the array.
    /// </summary>
    struct FindCombResult
    {
        public WordObject[] matchWordObjects;
        public GameCharacter equation;
    }

    /// <summary>
    /// Lists every empty cell that rests on the floor or on an occupied cell, scanning column by
    /// column. These are the cells where a dropped word could stop.
    /// </summary>
    GridPosition[] findBottomEmpty()
    {
        var positions = new List<GridPosition>();
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                if (!IsCollision(i, j))
                {
                    if (j == 0 || IsCollision(i, j - 1))
                    {
                        positions.Add(new GridPosition(i, j));
                    }
                }
            }
        }
        return positions.ToArray();
    }
    /// <summary>
    /// Reads a flat index as row (index / width) and column (index % width), where width is the
    /// first line's length. With lines "ab" and "c0", index 3 is row 1, column 1, giving "0". A '0'
    /// cell is a position the pattern ignores.
    /// </summary>
    string ReadCharFromLines(string[] lines, int index)
    {
        var c = lines[Mathf.FloorToInt(index / lines[0].Length)][index % lines[0].Length];
        return c != 0 ? c.ToString() : "0";
    }
    FindCombResult[] FindComb(GameCharacter curWordEl, int curX, int curY)
    {
        // 计算所有组合
        string c1 = curWordEl._char;
        // Each entry pairs a resulting character with a pattern made of rows separated by ';'.
        List<CombTo> twoChar = curWordEl.combTo;
        List<FindCombResult> result = new List<FindCombResult>();
        for (int i = 0; i < twoChar.Count; i++)
        {
            var el = twoChar[i];
            GameCharacter c2 = el._char;
            string[] comb = el.comb.Split(new char[] { ';' });
            var gridH = comb.Length;
            var gridW = comb[0].Length;
            // After the reversal the last pattern line is row 0. The pattern's bottom line then
            // lines up with grid row y, and its upper lines with higher rows.
            Array.Reverse(comb);
            for (int k = 0; k < gridH * gridW; k++)
            {
                // Each pattern cell that holds the current character is tried as an anchor placed
                // at (curX, curY).
                if (ReadCharFromLines(comb, k) == c1)
                {
                    // 检查其他格子
                    bool match = true;
                    List<WordObject> matchWordObjects = new List<WordObject>();
                    for (int j = 0; j < gridH * gridW; j++)
                    {
                        if (j != k)
                        {
                            // Pattern cell j maps to the grid by its offset from anchor k. For
                            // pattern "A;B" with 'A' at (2, 4), 'A' is row 1 after the reversal,
                            // so 'B' must be at (2, 3). Empty, off-panel and non-word cells read
                            // as "0" and fail any pattern cell that is not '0'.
                            WordObject w = GetWord(curX - k % gridW + j % gridW, curY - Mathf.FloorToInt(k / gridW) + Mathf.FloorToInt(j / gridW));
                            var a = w ? w.word : "0";
                            var b = ReadCharFromLines(comb, j);
                            if (b != "0")
                            {
                                if (b != a)
                                {
                                    match = false;
                                    break;
                                }
                                if (w)
                                {
                                    matchWordObjects.Add(w);
                                }
                            }
                        }
                    }
                    if (match)
                    {
                        // 保存新单词
                        matchWordObjects.Sort((x, y) => x.index - y.index);
                        result.Add(new FindCombResult()
                        {
                            matchWordObjects = matchWordObjects.ToArray(),
                            equation = c2
                        });
                    }
                }
            }
        }
        // Larger matches are considered first, so they win any overlap with smaller ones.
        result.Sort((x, y) => y.matchWordObjects.Length - x.matchWordObjects.Length);
        // 去掉相交的部分
        var usedIndex = new List<FindCombResult>();
        // Marks cells already used by accepted matches, indexed x + y * width. A match that reuses
        // one of these cells, or that includes a word queued for deletion, is dropped whole. The
        // checked word is never marked, so several matches can share it.
        var exists = new bool[width * height];
        for (int i = 0; i < result.Count; i++)
        {
            var g = new bool[width * height];
            var matchWords = result[i].matchWordObjects;
            var canUse = true;
            for (var j = 0; j < matchWords.Length; j++)
            {
                var el = matchWords[j];
                if (exists[el.x + el.y * width] || toDeleteWords.IndexOf(el) >= 0)
                {
                    canUse = false;
                    break;
                }
                g[el.x + el.y * width] = true;
            }
            if (canUse)
            {
                for (int j = 0; j < width * height; j++)
                {
                    exists[j] = exists[j] || g[j];
                }
                usedIndex.Add(result[i]);
            }
        }
        return usedIndex.ToArray();
    }
    /// <summary>
    /// Takes the word out of the grid at once, so later FindComb calls in the same pass do not see
    /// it. It also leaves checkList so it is not checked again; destruction waits for UpdateDelete.
    /// </summary>
    public void AddToDelete(WordObject word)
    {
        Debug.Log("Add " + word + " to deleteEls");
        checkList.Remove(word);
        toDeleteWords.Add(word);
        RemoveWord(word);
    }
    /// <summary>
    /// Tries the given word in each landing cell and keeps the cells where at least one accepted
    /// match forms a character in targets. The local grids shadows the field and holds only the
    /// landing cells.
    /// </summary>
    GridPosition[] GetCombAblePositions(GameCharacter word, List<string> targets)
    {
        var grids = findBottomEmpty();

        List<GridPosition> positions = new List<GridPosition>();
        for (int i = 0; i < grids.Length; i++)
        {
            var g = grids[i];
            var combs = FindComb(word, g.x, g.y);
            for (int j = 0; j < combs.Length; j++)
            {
                if (targets.IndexOf(combs[j].equation._char) >= 0)
                {
                    positions.Add(g);
                    break;
                }
            }
        }
        return positions.ToArray();
    }
    public void CreateCombAbleTip(GameCharacter word, List<string> targets)
    {
        var positions = GetCombAblePositions(word, targets);
        for (int i = 0; i < positions.Length; i++)
        {
            CreatePositionTip(positions[i]);
        }
    }
    /// <summary>
    /// A random animation speed keeps the tips from pulsing in step. Lifetime is 2 / speed, for
    /// example 2.5 s at speed 0.8.
    /// </summary>
    void CreatePositionTip(GridPosition position)
    {
        int x = position.x;
        int y = position.y;
        var go = Instantiate(positionTipPrefab);
        go.transform.SetParent(tipRoot);
        go.transform.localPosition = new Vector2(x * girdSize, y * girdSize);
        var time = UnityEngine.Random.Range(0.8f, 1.0f);
        go.GetComponent<Animator>().speed = time;
        Destroy(go, 2.0f / time);
    }
    float animationFinishTime = 0;
    /// <summary>
    /// Keeps the later of the two finish times, so a short animation never ends a longer one early.
    /// IsInWordAnimation reads this value.
    /// </summary>
    void AddAnimationTime(float time)
    {
        animationFinishTime = Mathf.Max(animationFinishTime, Time.time + time);
    }
    /// <summary>
    /// Combines checkWord with every match that FindComb keeps around it. Two or three matches at
    /// once unlock an achievement. checkWord and each matched word are queued for deletion and
    /// hidden. Each match records one WordInfo, which PopNewWordFromCombin turns into a word later.
    /// </summary>
    void TryCombin(WordObject checkWord)
    {
        Debug.Log("this.checkList remove" + checkWord);
        int index = 0;
        // 1.检查附近单词组合，结果存储到this.newWordInfos
        var matchEquation = FindComb(checkWord.character, checkWord.x, checkWord.y);
        if (matchEquation.Length > 0)
        {
            // unlock achievments
            if(matchEquation.Length == 2)
            {
                Achievements.UnlockAchievement("这把我觉得你能赢");
            }
            else if(matchEquation.Length == 3)
            {
                Achievements.UnlockAchievement("你现在全场领先");
            }


            gameSoundManager.combineSound.PlayDelayed(0.3f);
            // Keeps IsNeedWaiting true for 0.8 s so the combine animation can finish.
            AddAnimationTime(0.8f);
            AddToDelete(checkWord);
            for (var matchI = 0; matchI < matchEquation.Length; matchI++)
            {
                var el = matchEquation[matchI];
                var matchWords = el.matchWordObjects;
                var word = el.equation;
                index++;
                var nUsed = matchWords.Length;

                WordInfo newWordInfo = null;
                Debug.Log("combine " + nUsed + " - " + checkWord + "->" + word._char);

                var elGroup = new List<WordObject>(matchWords);
                elGroup.Add(checkWord);
                

                checkWord.gameObject.SetActive(false);

                var combAni = Instantiate(combineAnimationPrefab);
                combAni.PlayAnimation(elGroup.ToArray(), matchWords[0], word._char);

                for (var k = 0; k < matchWords.Length; k++)
                {
                    var otherEl = matchWords[k];
                    var x = otherEl.x;
                    var y = otherEl.y;
                    Debug.Log("combine " + nUsed + " - " + otherEl + "->" + word._char);
                    print("deleteEls.Count" + toDeleteWords.Count);

                    // A word may already be queued by an earlier match in the same call.
                    if (toDeleteWords.IndexOf(otherEl) < 0)
                    {
                        AddToDelete(otherEl);
                        otherEl.gameObject.SetActive(false);
                    }
                    // Only the first matched word, the one with the lowest index, sets the cell
                    // and index of the new character.
                    if (newWordInfo == null)
                    {
                        Debug.Log("new:(" + x + "," + y + ")," + word._char);
                        newWordInfo = new WordInfo(x, y, word._char);
                        // Linked so that CreateWordObjectFromInfo can destroy the animation once
                        // the new word exists.
                        newWordInfo.fromCombineAnimation = combAni;
                        newWordInfo.index = otherEl.index;
                        newWordInfos.Add(newWordInfo);
                    }
                }
            }
        }
    }


    #endregion

    #region 创建新单词实例
    /// <summary>
    /// Builds a word at local coordinates. With createPinyin it also shows a pinyin bubble 66 units
    /// above the word and plays the character's effect when it has one.
    /// </summary>
    WordObject CreateWordObject(float x, float y, GameCharacter word, bool createPinyin)
    {
        Debug.Log("CreateWordObject " + x + " " + y + " " + word._char);
        var go = Instantiate(wordPrefab);
        go.transform.parent = wordRoot;
        go.transform.localPosition = new Vector2(x, y);
        go.targetX = x;

        go.character = word;
        go.text.text = word._char;
        go.word = word._char;

        if (createPinyin)
        {
            pinyinManager.CreatePinyinShow(word.pinyin, go.transform.position + new Vector3(0, 66, 0), gameSoundManager.pinyinBubbleSound);

            if (word.effect != null)
            {
                BlockEffectManager.singleton.PlayEffect(go.transform.position, word.effect);
            }
        }
        return go;
    }
    WordObject CreateWordObjectFromInfo(WordInfo info, bool createPinyin)
    {
        Debug.Log("CreateWordObjectFromInfo " + info);
        // Converts the grid cell to a position and looks up the character by its string. AddWord
        // below replaces any word already in that cell.
        var g = CreateWordObject(info.x * girdSize, info.y * girdSize, GameSetting.singleton.getCharacter(info.word), createPinyin);
        g.index = info.index;
        g.x = info.x;
        g.y = info.y;
        AddWord(g);

        if (info.fromCombineAnimation)
        {
            Destroy(info.fromCombineAnimation.gameObject);
            info.fromCombineAnimation = null;
        }
        return g;
    }

    /// <summary>
    /// Runs for each word made by a combination. It can be reassigned; by default it passes the
    /// word to Achievements.UnlockWord.
    /// </summary>
    public System.Action<string> OnUnlockWord = (string x) => { Achievements.UnlockWord(x); };
    #endregion

    #region 状态
    /// <summary>
    /// Returns null, not an empty array, when nothing is pending. New words go into checkList, so
    /// the next CheckCombin can chain them into further combinations.
    /// </summary>
    public WordObject[] PopNewWordFromCombin()
    {
        if (newWordInfos.Count == 0)
        {
            return null;
        }
        var words = new WordObject[newWordInfos.Count];
        for (int i = 0; i < newWordInfos.Count; i++)
        {
            var info = newWordInfos[i];
            var nWord = CreateWordObjectFromInfo(info, true);
            words[i] = nWord;
            checkList.Add(nWord);
            OnUnlockWord(nWord.word);
        }
        newWordInfos.Clear();
        return words;
    }
    public bool HasAutoMove { get { return fallList.Count > 0; } }
    public bool IsInWordAnimation { get { return Time.time < animationFinishTime; } }
    public bool IsInCombining { get { return false; } }
    public bool IsInFlyToTarget { get { return false; } }
    /// <summary>
    /// Only IsInWordAnimation can be true here, because the other two properties are constant
    /// false.
    /// </summary>
    public bool IsNeedWaiting { get { return IsInWordAnimation || IsInCombining || IsInWordAnimation || IsInFlyToTarget; } }

    #endregion

    GameObject CreateGrid(int x, int y)
    {
        var go = Instantiate(gridPrefab);
        go.gameObject.SetActive(true);
        go.transform.parent = gridRoot;
        go.transform.localPosition = new Vector2(x * girdSize, y * girdSize);
        return go;
    }


    public void AddBoredWord(GameCharacter word)
    {
    }
    /// <summary>
    /// Places an obstacle straight into grids without adding it to words or setting inWorld, so
    /// CheckFalls never moves it and RemoveWord never clears it. Its word "0" never equals a
    /// pattern cell other than '0'.
    /// </summary>
    public void AddBlockWord(int x, int y)
    {
        gridBackgrounds[x, y].SetActive(false);

        var go = Instantiate(blockWordPrefab);
        go.gameObject.SetActive(true);
        go.transform.parent = wordRoot;
        go.transform.localPosition = new Vector2(x * girdSize, y * girdSize);
        go.enabled = false;
        go.word = "0";
        go.x = x;
        go.y = y;
        grids[go.x, go.y] = go;
    }
    #region 消除部分
    public System.Action onGameFail;
    public bool IsInRemoveLineAnimation { get; private set; }
    int _removeLineTop = 0;
    /// <summary>
    /// Once the top passes below the bottom, both ends become -1, which ends IsInRemovingLine.
    /// </summary>
    public int removeLineTop { get { return _removeLineTop; } private set
        {
            _removeLineTop = value;
            if (_removeLineTop < removeLineBottom)
            {
                _removeLineTop = -1;
                removeLineBottom = -1;
            }
        }
    }
    public int removeLineBottom { get; private set; }

    public float removeLineTime;
    public bool IsInRemovingLine { get { return removeLineBottom >= 0; } }
    /// <summary>
    /// 消除部分
    /// </summary>
    public void RemoveLine(int count)
    {
        var smallestLine = GetFirstLineIndex();
        if (smallestLine < 0)
        {
            Debug.LogError("Error in RemoveLine, GetFirstLine -1");
            return;
        }
        // Removes count rows starting at the row from GetFirstLineIndex, capped at the top row. A
        // lowest row of 2 with count 3 gives rows 2 to 4; count 20 gives rows 2 to 8.
        // UpdateRemoveLine then clears these rows from the top one down while the coroutine flips
        // the same rows.
        removeLineTop = Mathf.Min(height - 1, smallestLine + count - 1);
        removeLineBottom = smallestLine;
        removeLineTime = 0;
        StartCoroutine(_PlayRemoveLineAnimations(removeLineTop, smallestLine));
    }

    /// <summary>
    /// Runs one step per row. When removeLineTime is 0, the words in row removeLineTop are queued
    /// for deletion and CheckFalls lets the words above drop. Every frame then advances the falls
    /// and slides the queued words down. Once falls finish and 0.3 s have passed, the queued words
    /// are destroyed, the top moves down a row and the timer resets, so the next call clears the
    /// next row.
    /// </summary>
    public void UpdateRemoveLine()
    {
        if (removeLineTime == 0)
        {
            if (!IsInRemovingLine)
            {
                return;
            }
            for (var i = 0; i < width; i++)
            {
                var word = grids[i, removeLineTop];
                if (word != null && word.IsWord)
                {
                    var r = word.backsideSprite;
                    r.sortingOrder -= 1;
                    RemoveWord(word);
                    AddToDelete(word);
                }
            }
            CheckFalls();
        }
        UpdateAutoMove();

        removeLineTime += Time.deltaTime;

        for (int i = 0; i < toDeleteWords.Count; i++)
        {
            var word = toDeleteWords[i];
            var pos = word.postion;
            // Queued words sink one cell and fade as they go. At y = 4 and position 462, 462 / 132
            // = 3.5 gives alpha 0.5; the position stops at (y - 1) * 132.
            pos.y = Mathf.Max((word.y - 1) * girdSize, pos.y + wordFallSpeed * Time.deltaTime);
            word.alphaGroup.alpha = Mathf.InverseLerp(word.y - 1, word.y, pos.y / girdSize);
            word.postion = pos;
        }

        if (!HasAutoMove && removeLineTime > 0.3f)
        {
            UpdateDelete();
            removeLineTop--;
            removeLineTime = 0;
        }
    }

    /// <summary>
    /// Flips the rows from top to bottom, one after another, and reports progress through
    /// IsInRemoveLineAnimation.
    /// </summary>
    IEnumerator _PlayRemoveLineAnimations(int top, int bottom)
    {
        IsInRemoveLineAnimation = true;
        for (var i = top; i >= bottom; i--)
        {
            yield return _PlayRemoveLineAnimation(i);
        }
        IsInRemoveLineAnimation = false;
    }

    IEnumerator _PlayRemoveLineAnimation(int line)
    {
        // Flips from the middle outward: columns 2 and 3, then 1 and 4, then 0 and 5. It waits 0.1
        // s only after a pair that holds a word.
        for (var i = 0; i < width / 2; i++)
        {
            var leftWord = grids[width / 2 - i - 1, line];
            var rightWord = grids[width / 2 + i, line];
            if ((leftWord != null && leftWord.IsWord) ||
                (rightWord != null && rightWord.IsWord))
            {
                if (leftWord != null && leftWord.IsWord)
                {
                    leftWord.PlayTurn();
                }
                if (rightWord != null && rightWord.IsWord)
                {
                    rightWord.PlayTurn();
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
    #endregion

    #region 工具方法
    /// <summary>
    /// Scans rows from the bottom and returns the first row that has an empty cell or a word. Rows
    /// filled only with objects whose IsWord is false are skipped, and -1 is returned when no row
    /// qualifies.
    /// </summary>
    public int GetFirstLineIndex()
    {
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                var w = grids[j, i];
                if (w == null || w.IsWord)
                {
                    return i;
                }
            }
        }

        return -1;
    }
    #endregion
}
