/*
 * Eighteen serializable toy kinds numbered in order, Plane 0 to Microphone 17; inserting a member
 * shifts every later number.
 */
using System;

[Serializable]
public enum ToyType
{
    Plane,        
    Treadmill,    
    Skate,        
    Trampoline,   
    Slide,        
    Cannon,       
    RockingHorse, 
    Ball,         
    Owl,          
    Box,          
    Seesaw,       
    BallPit,      
    Xylophone,    
    Drums,
    ClothesRack,
    FerrisWheel,
    Tunnel,
    Microphone
}
