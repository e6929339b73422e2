using System;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class BubbleInfo
    {
        public BubbleInfo(string textKey, Vector3 position, ResourceList price, ResourceList reward, List<E_PEOPLE_TYPE> requiredWorkers)
        {
            throw new NotImplementedException();
        }
        public GameObject FollowGameObject { get; set; }
        public List<Sprite> RequiredRes { get; set; }
    }
}
