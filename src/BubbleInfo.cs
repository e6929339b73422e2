using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// What the level bubble shows: a text key, the price and reward, the workers and resources needed.
    /// </summary>
    public class BubbleInfo
    {
        public string TextKey;
        public Vector3 Position;
        public ResourceList Price;
        public ResourceList Reward;
        public List<E_PEOPLE_TYPE> RequiredWorkers;

        public BubbleInfo(string textKey, Vector3 position, ResourceList price, ResourceList reward, List<E_PEOPLE_TYPE> requiredWorkers)
        {
            TextKey = textKey;
            Position = position;
            Price = price;
            Reward = reward;
            RequiredWorkers = requiredWorkers;
        }

        public GameObject FollowGameObject { get; set; }
        public List<Sprite> RequiredRes { get; set; }
    }
}
