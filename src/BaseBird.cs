using UnityEngine;

namespace game
{
    /// <summary>
    /// Bird that starts and stops on the border of a fixed rectangle, so each flight crosses the
    /// scene edge to edge.
    /// </summary>
    public class BaseBird : BaseAnimal
    {
        void Start()
        {
            transform.localPosition = GetRandomPoint(GetRect());
            base.Start();
        }

        protected override Rect GetRect()
        {
            return new Rect(-10, -5.6f, 20, 11.2f);
        }

        /// <summary>
        /// Picks a point evenly along the perimeter. For a width of 20 and height of 11.2 the total
        /// is 62.4, and values 0 to 20 land on the top edge.
        /// </summary>
        protected override Vector3 GetRandomPoint(Rect r)
        {
            float total = (r.width + r.height) * 2;
            float value = Random.Range(0, total);
            if (value < r.width)
            {
                return new Vector3(r.xMin + value, r.yMax);
            }
            else
            {
                value -= r.width;
                if (value < r.height)
                {
                    return new Vector3(r.xMax, r.yMin + value);
                }
                else
                {
                    value -= r.height;
                    if (value < r.width)
                    {
                        return new Vector3(r.xMin + value, r.yMin);
                    }
                    else
                    {
                        value -= r.width;
                        return new Vector3(r.xMin, r.yMin + value);
                    }
                }
            }
        }
    }
}
