/*
 * Translation passes each character that follows a space through String_FirstCharToUpper, then
 * deletes all spaces, storing the result in translationContent.
 */
using RenviVel;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TranslationSceneComponent : SceneComponent
{
    public string content;
    public string translationContent;



    public  void Translation()
    {
        var enters = new List<int>();
        for (int i = 0; i < content.Length; i++)
        {
            if (content[i] == ' ')
            {
                // Records the index after each space: "ab cd" records 3, so 'c' is transformed; a
                // trailing space's index is never reached.
                enters.Add(i+1);
            }
        }

        translationContent = "";
        for (int i = 0; i < content.Length; i++)
        {
            if (enters.Contains(i))
            {
                translationContent += DataFrameComponent.String_FirstCharToUpper(content[i].ToString());

            }
            else
            {
                translationContent +=content[i];
            }
        }

        // Spaces are removed only after the loop, keeping the recorded indices aligned with
        // content.
        translationContent= translationContent.Replace(" ","");
    }
    
    public override void StartComponent()
    {
       
    }


   

    public override void EndComponent()
    {
    }
}
