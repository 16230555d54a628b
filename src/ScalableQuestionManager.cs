/*
 * Switches the play field between the normal view and a scalable view drawn by its own camera.
 * OnStartQuestion caches the physics draw manager and the main camera, collects the tagged field
 * walls, and points drawing at the field camera and the scalable layers. OnQuitQuestion resets the
 * scale and undoes those steps. SetScale keeps the block, the field camera and the draw manager's
 * scale in step. OnStartQuestion must run first, because it fills the wall array and the
 * references the other methods use.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScalableQuestionManager : MonoBehaviour
{
    public const string QUESTION_LAYER      = "ScalableQuestionLayer";
    public const string DRAW_ROOT_LAYER     = "ScalableDefault";
    public const string DEFAULT_DRAW_LAYER  = "ScalableDefault";

    [SerializeField]
    GameObject contents;

    [SerializeField]
    GameObject block;

    [SerializeField]
    Camera fieldCamera;

    [SerializeField]
    GameObject[] walls;

	[SerializeField]
	GameObject[] latter;

    public Camera Camera { get { return fieldCamera; } }
    
    float scale = 1f;

    public float Scale
    {
        get { return scale; }
    }

    GameObject[] allWalls;

    Camera mainCamera;
    PhysicsDrawManagerScript drawManager;
    
    public void OnStartQuestion()
    {
        drawManager = PhysicsDrawManagerScript.Instance;
        mainCamera = Camera.main;

        fieldCamera.transform.position = Vector3.zero;     // ゴリ押し.

        InitWalls();

        contents.SetActive(true);
        SetDrawManagerState(true);
        SetWallState(true);
		SetLatterState(true);
    }

    public void OnQuitQuestion()
    {
        SetScale(1f);
        SetWallState(false);
        SetDrawManagerState(false);
        contents.SetActive(false);
		SetLatterState(true);
    }

    public void SetScale(float ratio)
    {
        scale = ratio;

        // Only x and y are scaled, and z stays 1 for this 2D content.
        block.transform.localScale = new Vector3(ratio, ratio, 1);

        // The camera size grows with the ratio so the scaled block fills the same screen area; for
        // example, a ratio of 2 gives a size of 10 against the base of 5.
        fieldCamera.orthographicSize = 5f * ratio;

        if (drawManager != null)
        {
            drawManager.drawScale = scale;
        }
    }

    void SetDrawManagerState(bool isValidScalable)
    {
        if (drawManager == null)
        {
            return;
        }

        // Passing false restores the main camera and the plain QuestionLayer and Default layers,
        // which is how OnQuitQuestion returns drawing to normal.
        drawManager.renderCamera = (!isValidScalable ? mainCamera : fieldCamera);
        drawManager.ignoreDrawLayer = (!isValidScalable ? "QuestionLayer" : QUESTION_LAYER);
        drawManager.defaultDrawLayer = (!isValidScalable ? "Default" : "ScalableDefault");
    }

    void InitWalls()
    {
        List<GameObject> walls = new List<GameObject>();
        walls.AddRange(GameObject.FindGameObjectsWithTag("field_left"));
        walls.AddRange(GameObject.FindGameObjectsWithTag("field_right"));
        walls.AddRange(GameObject.FindGameObjectsWithTag("field_bottom"));

        allWalls = walls.ToArray();
    }

    void SetWallState(bool isValidScalable)
    {
        // The tagged scene walls and this object's own walls are always set to opposite states,
        // and both are set to white first.
        foreach (var wall in allWalls)
        {
            wall.GetComponent<SpriteRenderer>().color = Color.white;
            wall.SetActive(!isValidScalable);
        }

        foreach (var wall in walls)
        {
            wall.GetComponent<SpriteRenderer>().color = Color.white;
            wall.SetActive(isValidScalable);
        }
    }

	public void SetLatterState(bool isActive)
	{
		foreach (var l in latter)
		{
			l.SetActive(isActive);
		}
	}
}
