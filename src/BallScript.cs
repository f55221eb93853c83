/*
 * Launches a ball along a given direction at a fixed serialized speed and shows only the child
 * whose index matches the selected fire skin. Entering any trigger calls DestroyParca and destroys
 * the ball, while hitting an object tagged "Engel" calls GameOver.
 */
using UnityEngine;

public class BallScript : MonoBehaviour
{
    private Rigidbody _rigidbody;
    [SerializeField] private float speed = 10f;

    public void Init(Vector3 dir)
    {
        _rigidbody = GetComponent<Rigidbody>();
        
        _rigidbody.velocity = dir.normalized * speed;
        
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == SkinManager.instance.LAST_SELECTED_FIRE_SKIN_GRID_ITEM);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        GameController.instance.DestroyParca();
        Destroy(gameObject);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Engel"))
        {
            GameController.instance.GameOver();
        }
    }
}
