using System;
using System.Collections.Generic;
using Interactable;

namespace game
{
    public class Pegasus : CharacterController
    {
        public InteractableObject Feeder;
        public float RunSpeed;
        public float PatrolSpeed;
        public int FeededTimes { get; set; }
        public bool IsFeeded => throw new NotImplementedException();
        public List<Point> MoveWaypoints => throw new NotImplementedException();
        public int CurrentMoveIndex { get; set; }
        public bool InverseMoveDirection { get; set; }
    }
}
