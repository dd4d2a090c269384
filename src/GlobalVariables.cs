/*
 * Holds a static animal counter shared across the program.
 */
using UnityEngine;

public class GlobalVariables {

    public static int animalCount { get; set; }

    void Awake()
    {
        animalCount = 0;
    }
	
}
