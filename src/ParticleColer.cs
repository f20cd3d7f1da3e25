/*
 * Sets the particle system's start color every frame from colerVal. A value of 1 leaves the color
 * unchanged, 2 uses enemycolor and 3 uses playercolor. Any other value leaves the color unchanged.
 */
using UnityEngine;

public class ParticleColer : MonoBehaviour
{
    public ParticleSystem particlesysytem;

    public int colerVal = 1;
    
    public Color enemycolor;
    public Color playercolor;

    private void Update()
    {
        if (colerVal == 1)
        {
          
        }
        else if(colerVal == 2)
        {
            particlesysytem.startColor = enemycolor;
        }
        else if(colerVal == 3)
        {
            particlesysytem.startColor = playercolor;
        }
    }
}
