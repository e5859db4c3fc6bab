/*
 * Holds a list of Texture assets set in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextList : MonoBehaviour
{
    public List<Texture> textures = new List<Texture>();
}
