/*
 * Handler that assigns characters to the side slots in m_prop.characters. PutChara picks the
 * target slot, clears the character's old slot when it differs, and sets the picture through Put
 * and GetTexture; Execute then plays the movement and waits, while ExecuteSkip leaves the movement
 * out. TalkHandler uses FindCharacter and Put to place its speaker.
 */
using System.Collections;
using UnityEngine;

namespace Drama
{
    /// <summary>
    /// Puts a character on the left or right (taken off the other side if it stood there), keeps
    /// its side for STAY, or takes it away for NONE, then plays its movement. The texture index
    /// picks the normal (0) or awakened (1) picture; the entering hero stays unawakened while
    /// DramaPlayer.s_force_main_chara_unawaken is set.
    /// </summary>
    public class PutCharaHandler : CommandHandler
    {
        public override bool NeedTapToFinishCommand
        {
            get
            {
                return false;
            }
        }

        public override IEnumerator Execute(ICommand command)
        {
            PutCharaCommand cmd = (PutCharaCommand)command;
            var chara = PutChara(cmd);
            if (chara == null)
            {
                yield break;
            }

            chara.Move(cmd.movement);
            while (chara.IsMoving)
            {
                yield return null;
            }
        }

        // スキップ動作（動きは省いて結果だけ）
        public override bool ExecuteSkip(ICommand command)
        {
            PutCharaCommand cmd = (PutCharaCommand)command;
            var chara = PutChara(cmd);
            // A skipped LEAVE or FALL is never played, so the character that would have left the
            // screen is removed at once.
            if (chara != null && (cmd.movement == CHARA_MOVEMENT.LEAVE || cmd.movement == CHARA_MOVEMENT.FALL))
            {
                chara.ClearCharacterImmediate();
            }
            return true;
        }

        /// <summary>
        /// Returns the first slot whose character id matches, or null when the id is in no slot.
        /// </summary>
        public TalkerCharacter FindCharacter(int chara_id)
        {
            foreach (var chara in m_prop.characters.Values)
            {
                if (chara.CharacterID == chara_id)
                {
                    return chara;
                }
            }
            return null;
        }

        public void Put(TalkerCharacter chara, int chara_id, int index_tex)
        {
            chara.SetCharacter(chara_id, GetTexture(chara_id, index_tex));
        }

        private TalkerCharacter PutChara(PutCharaCommand cmd)
        {
            var current = FindCharacter(cmd.IdCharacter);
            if (cmd.position == CHARA_POS.NONE)
            {
                if (current != null)
                {
                    current.ClearCharacterImmediate();
                }
                return null;
            }

            // STAY reuses the slot the character already holds and does nothing when it is not on
            // screen; any other position indexes its slot directly.
            var chara = (cmd.position == CHARA_POS.STAY) ? current : m_prop.characters[cmd.position];
            if (chara == null)
            {
                return null;
            }
            // Example: the character stands LEFT and the command says RIGHT, so LEFT is cleared
            // before RIGHT is set, and the id is never shown twice.
            if (current != null && current != chara)
            {
                current.ClearCharacterImmediate();
            }

            Put(chara, cmd.IdCharacter, cmd.index_tex);
            if (cmd.deactivate_baloon)
            {
                chara.CloseBalloon();
            }
            return chara;
        }

        private Texture GetTexture(int chara_id, int index_tex)
        {
            var awakening = (index_tex == 1) ? HeroAwakeningTypeDef.Awakening : HeroAwakeningTypeDef.Normal;
            var hero = SingletonBase<DramaDataManager>.Instance.EnteringHero;
            if (DramaPlayer.s_force_main_chara_unawaken && hero != null && hero.IsReplaced(chara_id))
            {
                awakening = HeroAwakeningTypeDef.Normal;
            }

            // The texture is found by the file name of the hero texture path without its
            // extension; a null path or a name missing from m_prop.textures gives a null texture.
            var path = HeroUtil.GetTexturePath(chara_id, CharacterData.CHARA_TEX_SIZE.L_SIZE, awakening);
            Texture2D texture = null;
            if (path != null)
            {
                m_prop.textures.TryGetValue(System.IO.Path.GetFileNameWithoutExtension(path), out texture);
            }
            return texture;
        }
    }
}
