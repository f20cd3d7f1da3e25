/*
 * Drops one bomb each time isattack turns true: bombnum is a one-shot latch, re-armed on any frame
 * isattack is false and spent on the first attacking frame.
 */
using UnityEngine;

public class Bomber : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (isattack)
        {
            if (bombnum == 1)
            {
                var clone = Instantiate(bomb, pos.position, pos.rotation);
                clone.GetComponent<Rigidbody2D>().velocity = pos.up * 20;
                bombnum = 0;
            }
        }
        else
        {
            bombnum = 1;
        }
    }
    public GameObject bomb;
    public Transform pos;
    public bool isattack;
    int bombnum;
}
