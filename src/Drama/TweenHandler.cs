/*
 * Handler that shakes the scaling node for any command it gets; the command's content is not read.
 * Execute moves a Linear ratio from 0 to 1 over SHAKE_SEC and offsets the node on x only.
 */
using System.Collections;
using UnityEngine;

namespace Drama
{
    /// <summary>
    /// Screen movement (SCREEN_MOVEMENT has SHAKE only): shakes the drama's scaling node sideways for SHAKE_SEC, then puts it
    /// back.
    /// </summary>
    [System.Serializable]
    public class TweenHandler : CommandHandler
    {
        private const float SHAKE_SEC = 0.5f;
        private const float SHAKE_WIDTH = 10.0f;

        public override bool NeedTapToFinishCommand
        {
            get
            {
                return false;
            }
        }

        public override IEnumerator Execute(ICommand command)
        {
            var node = m_prop.position;
            var origin = node.localPosition;
            var linear = new Linear();
            linear.Start(SHAKE_SEC);
            while (linear.Ratio < 1.0f)
            {
                linear.Update();
                var r = linear.Ratio;
                // The sine of r·8π gives four full swings, and the width falls linearly to 0; at r
                // = 0.0625, sin(π/2)·10·0.9375 gives an offset of 9.375.
                node.localPosition = origin + new Vector3(Mathf.Sin(r * Mathf.PI * 8.0f) * SHAKE_WIDTH * (1.0f - r), 0.0f, 0.0f);
                yield return null;
            }
            node.localPosition = origin;
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            return true;
        }
    }
}
