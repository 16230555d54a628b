/*
 * Draws the integer value as a row of sprites, one per digit plus an optional sign, rebuilt every
 * frame. UpdateDisplay deactivates every pooled renderer, reactivates or creates one per character
 * in CalcDigitNumbers order, then UpdatePosition lays them out left to right under contentsRoot
 * and shifts that root for alignment. Sprites come from a static list shared by all labels.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteLabel : MonoBehaviour {

    public enum Align { Left, Center, Right }

    private static List<Sprite> spritePool;

    /// <summary>
    /// ÅyRequiredÅj0Å`9, -, +, éÂå†©¿é  Ç©ÇÁç\ê¨
    /// </summary>
    public string spritePath;
    public Align align;
    public bool useSign;
    public float kerning;
    public Color color;
    public int value;
    public int order;
    public int maxDigit;

    Transform contentsRoot;
    List<SpriteRenderer> currentDigits = new List<SpriteRenderer>();
    List<SpriteRenderer> digitPool = new List<SpriteRenderer>();

    static void InitSpritePool(string spritePath) {
        // The list is loaded from the first path requested and kept, so later calls with another
        // path get this same list; indices 0 to 9 are digits, 10 the sign for negative values and
        // 11 the sign otherwise.
        spritePool = new List<Sprite>(Resources.LoadAll<Sprite>(spritePath));
    }

    static Sprite GetSprite(string path, int index) {
        if (spritePool == null) {
            InitSpritePool(path);
        }
        return spritePool[index];
    }

    /// <summary>
    /// ï\é¶ÇµÇƒÇ¢Ç∑ï∂éöÇÃílÇéÊìæA
    /// </summary>
    public int Value
    {
        get { return value; }
        set { this.value = value; }
    }

    void Awake() {

        contentsRoot = new GameObject("root").transform;
        contentsRoot.parent = transform;
        contentsRoot.localScale = Vector3.one;
    }

    void Start() {

        UpdateDisplay();
    }

    void Update() {

        UpdateDisplay();
    }

    void UpdateDisplay() {

        currentDigits.Clear();
        DisableUnuseDigits();
        UpdateDigits(CalcDigitNumbers(value));
        UpdatePosition();
    }

    void UpdateDigits(List<int> digitNumbers) {

        if (useSign)
        {
            var signRenderer = value < 0 ? CreateSprite(10) : CreateSprite(11);
            currentDigits.Add(signRenderer);
        }

        foreach (var i in digitNumbers)
        {
            var renderer = CreateSprite(i);
            currentDigits.Add(renderer);
        }
    }

    void UpdatePosition()
    {
        var totalWidth = 0f;
        var cellSize = 0f;
        var currentKerning = kerning;

        for (var i = 0; i < currentDigits.Count; i++)
        {
            SpriteRenderer renderer = currentDigits[i];
            var position = new Vector3(totalWidth, 0f, 0f);
            // Bounds are in world units, so dividing by the label's x scale gives a width in its
            // local space; cellSize ends as the last character's width.
            cellSize = renderer.bounds.size.x / transform.localScale.x;
            totalWidth += cellSize;
            // Kerning goes only between characters. Trace with three characters 1 wide and kerning
            // 0.1: x positions 0, 1.1 and 2.2, totalWidth 3.2.
            if (i > 0)
            {
                position.x += currentKerning;
                totalWidth += currentKerning;
            }
            renderer.transform.localScale = Vector3.one;
            renderer.transform.localPosition = position;
        }
        var adjust = Vector3.zero;
        if (align == Align.Center)
        {
            adjust = new Vector3(-totalWidth / 2, 0f, 0f);
            if (currentDigits.Count > 1)
            {
                cellSize += currentKerning / 2;
            }
        }
        else if (align == Align.Left)
        {
            adjust = new Vector3(0f, 0f, 0f);
        }
        else if (align == Align.Right)
        {
            adjust = new Vector3(-totalWidth, 0f, 0f);
            if (currentDigits.Count > 1)
            {
                cellSize -= kerning / 2;
            }
        }

        // With the trace above, Center shifts by -1.6, cellSize becomes 1.05 and the root ends at
        // x -1.075; Left ends at 0.5.
        adjust.x += cellSize / 2;

        contentsRoot.transform.localPosition = adjust;
    }

    SpriteRenderer CreateSprite(int index)
    {
        SpriteRenderer renderer = GetDigitRenderer();
        renderer.color = color;
        renderer.sortingOrder = order;
        renderer.sprite = GetSprite(spritePath, index);
        return renderer;
    }

    SpriteRenderer GetDigitRenderer() {

        // DisableUnuseDigits ran first, so renderers are reused in pool order and new ones are
        // made only when the text has more characters than ever before.
        foreach (var item in digitPool) {
            if (!item.gameObject.activeInHierarchy)
            {
                item.gameObject.SetActive(true);
                return item;
            }
        }
        var go = new GameObject(gameObject.name + "_Digit");
        go.transform.parent = contentsRoot;
        var renderer = go.AddComponent<SpriteRenderer>();
        digitPool.Add(renderer);
        return renderer;
    }

    void DisableUnuseDigits() {

        foreach (var item in digitPool)
        {
            item.gameObject.SetActive(false);
        }
    }

    //int ÇÊÇËå¸Ç´ÇÃå¬êîÇê≥ÇµÇ≠éÊìæ
    List<int> CalcDigitNumbers(int number) {

        // Example: -307 with maxDigit 5 gives [0, 0, 3, 0, 7] and 0 gives [0]; the sign is added
        // separately by UpdateDigits from value.
        number = Mathf.Abs(number);
        var list = new List<int>();

        if (number <= 0)
        {
            list.Add(0);
        }
        else
        {

            while (number >= 1)
            {
                var n = number % 10;
                number = (number / 10);
                list.Insert(0, n);
            }
        }

        var length = list.Count;
        
        if(maxDigit > length) {

            for (int i = 0; i < maxDigit - length; i++) {

                list.Insert(0, 0);
            }
        }

        return list;
    }
}
