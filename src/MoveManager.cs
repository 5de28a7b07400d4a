using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the world (background tiles, end boss, and what is added later) to the left while moving,
/// and shows on the path progress how much of the path is covered. The final stop is not undone.
/// </summary>
public class MoveManager : Singleton<MoveManager>
{
    [SerializeField] private List<GameObject> objects = new List<GameObject>();
    [SerializeField] private float speed = 1f;
    [SerializeField] private PathProgress pathProgress;
    [SerializeField] private float pathLength = 10f;

    private bool isMoving = true;
    private bool finalStop = false;
    private float covered;

    private void Update()
    {
        if (!isMoving)
        {
            return;
        }

        float step = speed * Time.deltaTime;
        foreach (GameObject movedObject in objects)
        {
            movedObject.transform.position += Vector3.left * step;
        }

        covered += step;
        pathProgress.SetValue(covered / pathLength);
    }

    public void AddObject(GameObject movedObject)
    {
        objects.Add(movedObject);
    }

    public void RemoveObjecte(GameObject movedObject)
    {
        objects.Remove(movedObject);
    }

    public void StopMoving(bool final)
    {
        isMoving = false;
        if (final)
        {
            finalStop = true;
        }
    }

    public void ResumeMoving()
    {
        if (!finalStop)
        {
            isMoving = true;
        }
    }
}
