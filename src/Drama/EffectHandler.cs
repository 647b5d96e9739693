/*
 * Handler that keeps at most one effect instance alive: Play destroys the previous one through
 * Clear before creating the next, and Init clears at start. ExecuteSkip runs the same Play, so the
 * effect on screen after skipping matches normal play.
 */
using System.Collections;
using UnityEngine;

namespace Drama
{
    /// <summary>
    /// Puts the named effect under the alignment node the command names, in place of the one
    /// shown before; "-1" only takes that one away.
    /// </summary>
    public class EffectHandler : CommandHandler
    {
        private GameObject m_effect;

        public override bool NeedTapToFinishCommand
        {
            get
            {
                return false;
            }
        }

        public override void Init()
        {
            Clear();
        }

        public override IEnumerator Execute(ICommand command)
        {
            Play((EffectCommand)command);
            yield break;
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            Play((EffectCommand)command);
            return true;
        }

        private void Play(EffectCommand cmd)
        {
            Clear();
            if (cmd.EffectName == null)
            {
                return;
            }

            // Setting transform.parent keeps the world position, so the local position and scale
            // are reset afterwards to place the effect at the node's origin and scale.
            m_effect = (GameObject)Object.Instantiate(m_prop.effects[cmd.EffectName]);
            m_effect.transform.parent = m_prop.alignment_nodes[cmd.id_pos];
            m_effect.transform.localPosition = Vector3.zero;
            m_effect.transform.localScale = Vector3.one;
        }

        private void Clear()
        {
            if (m_effect != null)
            {
                Object.Destroy(m_effect);
                m_effect = null;
            }
        }
    }
}
