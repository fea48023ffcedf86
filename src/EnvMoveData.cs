/*
 * Serializable record of integer position, rotation and scale values, a factor and a display flag;
 * scales default to 10000, factor to 100, the rest to zero.
 */
using System;
using RenviVel;
using Microsoft.MixedReality.Toolkit.UI;
using Sirenix.Serialization;
using UnityEngine;


[Serializable]
public class EnvMoveData
{
    public int posx = 0;
    public int posy = 0;
    public int posz = 0;
    public int rotx = 0;
    public int roty = 0;
    public int rotz = 0;
    public int scalex = 10000;
    public int scaley = 10000;
    public int scalez = 10000;
    [SerializeField] public int factor = 100;
    public bool  display = true;
}
