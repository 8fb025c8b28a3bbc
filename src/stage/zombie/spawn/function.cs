/*
 * Maps each spawn type to a function that picks a zombie spawn position. Three functions place it
 * 10 units beyond the wave's view edges around StageWaveCenter, three place it 10 units to the
 * side of the main camera, and one places it near the player. Every position uses y 0.5 and a
 * random z in [-0.5, 0.5].
 */
using UnityEngine;

namespace stage.zombie.spawn
{
    public class function
    {
        private delegate Vector3 positionFunction(ref StageWaveRoot _root, float _size);
        /// <summary>
        /// Indexed by the type value cast to int, so every value passed to call must lie in 0 to 6.
        /// </summary>
        private positionFunction[] table = new positionFunction[7];

        public function()
        {
            table[(int)type.viewMinMax] = f_viewMinMax;
            table[(int)type.viewMinMaxRight] = f_viewMinMaxRight;
            table[(int)type.viewMinMaxLeft] = f_viewMinMaxLeft;
            table[(int)type.cameraSide] = f_cameraSide;
            table[(int)type.cameraSideRight] = f_cameraSideRight;
            table[(int)type.cameraSideLeft] = f_cameraSideLeft;
            table[(int)type.inCamera] = f_inCamera;
        }

        public Vector3 call(type _type, ref StageWaveRoot _root, float _size)
        {
            return table[(int)_type](ref _root, _size);
        }

        private Vector3 f_viewMinMax(ref StageWaveRoot _root, float _size)
        {
            // Random.Range(0, 2) on ints returns 0 or 1, choosing left or right evenly; with
            // center 0 and size 12, x is -22 or 22.
            return new Vector3((Random.Range(0, 2) == 0 ? _root.StageWaveCenter - _size - 10 : _root.StageWaveCenter + _size + 10), 0.5f, Random.Range(-0.5f, 0.5f));
        }

        private Vector3 f_viewMinMaxRight(ref StageWaveRoot _root, float _size)
        {
            return new Vector3(_root.StageWaveCenter + _size + 10, 0.5f, Random.Range(-0.5f, 0.5f));
        }

        private Vector3 f_viewMinMaxLeft(ref StageWaveRoot _root, float _size)
        {
            return new Vector3(_root.StageWaveCenter - _size - 10, 0.5f, Random.Range(-0.5f, 0.5f));
        }

        private Vector3 f_cameraSide(ref StageWaveRoot _root, float _size)
        {
            return new Vector3((Random.Range(0, 2) == 0 ? Camera.main.transform.position.x - 10 : Camera.main.transform.position.x + 10), 0.5f, Random.Range(-0.5f, 0.5f));
        }

        private Vector3 f_cameraSideRight(ref StageWaveRoot _root, float _size)
        {
            return new Vector3(Camera.main.transform.position.x + 10, 0.5f, Random.Range(-0.5f, 0.5f));
        }

        private Vector3 f_cameraSideLeft(ref StageWaveRoot _root, float _size)
        {
            return new Vector3(Camera.main.transform.position.x - 10, 0.5f, Random.Range(-0.5f, 0.5f));
        }

        private Vector3 f_inCamera(ref StageWaveRoot _root, float _size)
        {
            // Needs _root.player to be set; x falls within 7 units on either side of the player.
            return new Vector3(_root.player.transform.position.x + Random.Range(-7, 7f), 0.5f, Random.Range(-0.5f, 0.5f));
        }
    }
}
