/*
 * Recolors every child sprite and line each frame: the cleared color once all child question
 * elements are clear, the normal color otherwise.
 */
using UnityEngine;

public class DouruDouruQuestionColor : MonoBehaviour
{
    public Color color;

    public Color cleared;

    private bool isInitialized;

    private SpriteRenderer[] renderer;

    private LineRenderer[] line;
	
	// Update is called once per frame
	void Update ()
    {
        // Renderers are gathered only once, on the first frame, so children added later keep their
        // own color.
        if (!isInitialized)
        {
            isInitialized = true;
            renderer = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
            line = this.gameObject.GetComponentsInChildren<LineRenderer>();
        }
        
        // Elements are looked up every frame; with none found, colors stay as they are.
        QuestionElement[] qelement = this.gameObject.GetComponentsInChildren<QuestionElement>();

        if (qelement.Length <= 0)
        {
            return;
        }

        int clearElement = 0;

        foreach(var element in qelement)
        {
            if(element.IsClear)
            {
                clearElement++;
            }
        }

        // Example: two of three elements clear gives the normal color; three of three gives the
        // cleared color.
        if(clearElement == qelement.Length)
        {
            SetColor(cleared);
        }
        else
        {
            SetColor(color);
        }

        
	}

    private void SetColor(Color color)
    {
        foreach (var target in renderer)
        {
            target.color = color;
        }

        foreach (var target in line)
        {
            target.SetColors(color, color);
        }
    }
}
