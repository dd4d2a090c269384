/*
 * Five serializable spawn kinds, Animal (0) through MatchingMachine (4).
 */
using System;

[Serializable]
public enum SpawnType
{
    Animal,
    Toy,
    ToyNoDecorate,
    Bed,
    MatchingMachine
}
