/*
 * Attaches an integer block index, zero by default, to a game object as a Polo behaviour
 * component.
 */
using Polo;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Falling
{
    public class BlockInfo : PoloBehaviour
    {
        public int blockIndex = 0;
    }
}
