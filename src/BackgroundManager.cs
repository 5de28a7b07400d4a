/*
 * Keeps a fixed set of background sprites tiling endlessly: each frame, any sprite that has passed
 * left of minus its own width is moved just past the rightmost sprite. The code only repositions
 * sprites and does not scroll them.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    public GameObject[] backgrounds;
    public float speed = 1f;

    void Update()
    {
        foreach (GameObject background in backgrounds) {
            if (background.transform.position.x < -GetSpriteWidth(background)) {
                // The 0.02 overlap hides seams; e.g. rightmost x 8, width 4 gives 11.98.
                float farRightX = FindFarRightPosition() + GetSpriteWidth(background) - 0.02f;
                float randomzPosition = Random.Range(-0.1f, 0.1f);
                background.transform.position = new Vector3(farRightX, background.transform.position.y, background.transform.position.z + randomzPosition);
                SpriteRenderer sr = background.GetComponent<SpriteRenderer>();
                // Each wrap adds 5, so the recycled sprite draws above its neighbours.
                sr.sortingOrder += 5;
            }
             
        }
    }

    float FindFarRightPosition() {
        // With an empty array this stays negative infinity.
        float maxPosition = float.NegativeInfinity;

        foreach (GameObject background in backgrounds) {
            if (background.transform.position.x > maxPosition) {
                maxPosition = background.transform.position.x;
            }
        }

        return maxPosition;
    }
    float GetSpriteWidth(GameObject gameObject)
    {
        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            return spriteRenderer.bounds.size.x;
        }
        else
        {
            Debug.LogError("SpriteRenderer not found on the GameObject.");
            // A zero width makes the wrap test simply x < 0.
            return 0f;
        }
    }

}
