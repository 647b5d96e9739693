/*
 * Decides a drama branch by hero ownership: play and skip both run Apply, which scans the owned
 * heroes for one whose base data carries the command's personal id and adds the command's tag to
 * the branch tags when that result matches the command type.
 */
using System.Collections;

namespace Drama
{
    /// <summary>
    /// Opens the command's branch tag when the player owns a hero of the personal id (EXIST) or
    /// owns none (ABSENCE).
    /// </summary>
    public class CharaBranchSetHandler : CommandHandler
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
            Apply((CharaBranchSetCommand)command);
            yield break;
        }

        // スキップ動作
        public override bool ExecuteSkip(ICommand command)
        {
            Apply((CharaBranchSetCommand)command);
            return true;
        }

        private void Apply(CharaBranchSetCommand cmd)
        {
            bool exist = false;
            foreach (var hero in UserDataManager.Heroes.Values)
            {
                if (BaseDataManager.GetBaseData().heroList[hero.hero_id].personal_id == cmd.personal_id)
                {
                    exist = true;
                    break;
                }
            }

            // Example: a match with type EXIST gives true == true and opens the tag; no match with
            // EXIST gives false == true and leaves it closed.
            if (exist == (cmd.type == CHARA_BRANCH.EXIST))
            {
                m_prop.chara_branch_tags.Add(cmd.tag);
            }
        }
    }
}
