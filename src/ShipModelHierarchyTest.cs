/*
 * Validates every ship prefab in one folder against a declared tree of expected nodes and logs
 * each missing or malformed node. Start clears the logger, runs ShipHierarchyTest and reports pass
 * or fail for the integration-test object it sits on. ShipHierarchyTest filters the folder's files
 * and loads each prefab. CheckHierarchy then hands the prefab's root transform to the first
 * CheckData whose name fragments match. That CheckData's RootNode walks its ChildNode tree with
 * Transform.Find and runs the attached Checker objects on each node it finds; checkers can wrap
 * other checkers, delegates or whole subtrees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class ShipModelHierarchyTest : MonoBehaviour
{
    /// <summary>
    /// Relative to the process working directory, which in the Unity editor is the project folder;
    /// only files directly in this folder are scanned, not subfolders.
    /// </summary>
    private const string PREFAB_PATH = "Assets/Download/Prefabs/Models/Ship";

    //----------------------------------------------------------------------------------------

    #region 共通化したチェック用関数
    private static Func<string, Transform, Node, bool> CheckLocalPosZero = (model_name, t, node) =>
    {
        // Uses Unity's Vector3 ==, which treats vectors within about 1e-5 of each other as equal.
        var result = t.localPosition == Vector3.zero;
        if(result == false) Logger.LogWarning($"{model_name}の{t.name}は親ノードから大きく位置がずれている可能性があります.(想定ではX:0 Y:0 Z:0のはず).");
        // Returns true even after the warning, so an offset node is reported but does not make the
        // model fail.
        return true;
    };

    private static Func<string, Transform, Node, bool> CheckShipObjPosY_Equaled_Deck = (model_name, t, node) =>
    {
        // Allowed height gap in world units: with _grid_ at y 5, a listed node at y 3.5 (gap 1.5)
        // is warned about, one at y 4.2 (gap 0.8) is not.
        var DIFF_RANGE = 1f;
        // Names are compared exactly with each descendant's name, so a model lacking some of them
        // just has fewer nodes checked.
        var check_nodes = new List<string>() {"_baseobjroot_01_","_baseobjroot_02_","_baseobjroot_03_","_baseobjroot_04_","_baseobjroot_05_","_shipobj_01_","_shipobj_02_","_shipobj_03_", };
        var ignore_table = new Dictionary<string, List<string>>();
        List<string> ignore_parts = null;
        // The first key found as a substring of the model name selects a list of part names that
        // the loop below skips.
        foreach(var key in ignore_table.Keys)
        {
            if(model_name.IndexOf(key) > -1)
            {
                ignore_parts = ignore_table[key];
                break;
            }
        }
        // Find looks only at direct children of the root, so a _grid_ nested deeper counts as
        // missing.
        var grid = t.Find("_grid_");
        if(grid == null)
        {
            Logger.LogError($"{model_name}の{"_grid_"}がありません.");
            return false;
        }
        // World position, so nodes at different depths under the _base_broken_ roots are compared
        // on the same scale.
        var deck_pos = grid.position;
        var result = true;
        // Passing true includes inactive descendants, and the returned array also contains t
        // itself.
        foreach(var child in t.GetComponentsInChildren<Transform>(true))
        {
            var child_name = child.name;
            if(!check_nodes.Contains(child_name)) continue;
            if(ignore_parts != null && ignore_parts.Contains(child_name)) continue;
            var diff_y = deck_pos.y - child.position.y;
            // Only warns; result stays true, so a height mismatch does not fail the model.
            if(DIFF_RANGE < Mathf.Abs(diff_y))  Logger.LogWarning($"{model_name}の{child_name}のpostion.Y が甲板の高さと大きく異なります.");
        }
       
        return result;
    };
    private static Func<string, Transform, Node, bool> CheckRamNode = (model_name, t, node) =>
    {
        // Exact match on the root name, unlike the substring matching that picks a hierarchy;
        // roots not listed pass without inspection. CHECK_RAM_MODELS is read only when the
        // delegate runs, so its later declaration does not matter.
        if(!CHECK_RAM_MODELS.Contains(t.name)) return true;
        foreach(var child in t.GetComponentsInChildren<Transform>(true))
        {
            // Any descendant at any depth, inactive or not, whose name contains _embolum_
            // satisfies the check.
            if(child.name.IndexOf("_embolum_") > -1) return true;
        }
        Logger.LogError($"{t.name}に衝角用ノード{"_embolum_"}がありません.");
        return false;
    };

    private static Func<string, Transform, Node, bool> CheckFlagNode = (model_name, t, node) =>
    {
        // Roots whose names contain resource or sptreasure are exempt; every other root needs a
        // descendant whose name contains _common_flag_.
        if(t.name.IndexOf("resource") > -1) return true;
        if(t.name.IndexOf("sptreasure") > -1) return true;
        foreach(var child in t.GetComponentsInChildren<Transform>(true))
        {
            if(child.name.IndexOf("_common_flag_") > -1) return true;
        }
        Logger.LogError($"{t.name}にフラッグ用ノード{"_common_flag_"}がありません.");
        return false;
    };
    #endregion
    //----------------------------------------------------------------------------------------
    #region ヒエラルキー構造を記入している部分

    //-----------

    private static readonly RootNode STANDARD_HIERARCHY = new RootNode(new Node[] {
        new ChildNode("_base_broken_01_", true, new Node[] {
            new ChildNode("_baseobjroot_01_", true, new Node[] {
                new ChildNode("_baseobj_01_", true, null, new AnimationChecker(), new AnyChecker(CheckLocalPosZero),new PartMatchNodeChecker("hide", new NameChecker("_baseobj_01_hide_01_")), new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_01_roty_01_")))
            }),
            new ChildNode("_baseobjroot_02_", false, new Node[] {
                new ChildNode("_baseobj_02_", true, null, new AnimationChecker(), new AnyChecker(CheckLocalPosZero), new PartMatchNodeChecker("hide", new NameChecker("_baseobj_02_hide_01_")), new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_02_roty_01_")))
            }),
            new ChildNode("_baseobjroot_03_", false, new Node[] {
                new ChildNode("_baseobj_03_", true, null, new AnimationChecker(), new AnyChecker(CheckLocalPosZero), new PartMatchNodeChecker("hide", new NameChecker("_baseobj_03_hide_01_")), new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_03_roty_01_")))
            }),
            new ChildNode("_shipobj_01_", false),
            new ChildNode("_shipobj_02_", false),
            new ChildNode("_shipobj_03_", false),
            new ChildNode("_heropos_01_", true)
        }),
        new ChildNode("_grid_", true)
    },
        new AnimationChecker(),
        new AnyChecker(CheckShipObjPosY_Equaled_Deck),
        new AnyChecker(CheckRamNode)
    );

    //---
    private static readonly RootNode MOTHER_HIERARCHY = new RootNode(new Node[] {
        new ChildNode("_base_broken_01_", true, new Node[] {
            new ChildNode("_basecannonroot_01_", true, new Node[] {
                new ChildNode("_basecannon_01_", true, new Node[] {
                    new ChildNode("_basecannon_01_roty_01_", true)
                })
            }),
            new ChildNode("_basecannonroot_02_", false, new Node[] {
                new ChildNode("_basecannon_02_", true, new Node[] {
                    new ChildNode("_basecannon_02_roty_01_", true)
                })
            }),
            new ChildNode("_baseobjroot_01_", true, new Node[] {
                new ChildNode("_baseobj_01_", true, null, new AnimationChecker(), new AnyChecker(CheckLocalPosZero), new PartMatchNodeChecker("hide", new NameChecker("_baseobj_01_hide_01_")), new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_01_roty_01_")))
            }),
            new ChildNode("_baseobjroot_02_", false, new Node[] {
                new ChildNode("_baseobj_02_", true, null, new AnimationChecker(), new AnyChecker(CheckLocalPosZero), new PartMatchNodeChecker("hide", new NameChecker("_baseobj_02_hide_01_")), new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_02_roty_01_")))
            }),
            new ChildNode("_baseobjroot_03_", false, new Node[] {
                new ChildNode("_baseobj_03_", true, null, new AnimationChecker(), new AnyChecker(CheckLocalPosZero), new PartMatchNodeChecker("hide", new NameChecker("_baseobj_03_hide_01_")), new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_03_roty_01_")))
            }),
            new ChildNode("_shipobj_01_", false),
            new ChildNode("_shipobj_02_", false)
        }),
        new ChildNode("_base_broken_02_", true, new Node[] {
            new ChildNode("_basecannonroot_03_", false, new Node[] {
                new ChildNode("_basecannon_03_", true, new Node[] {
                    new ChildNode("_basecannon_03_roty_01_", true)
                })
            }),
            new ChildNode("_basecannonroot_04_", false, new Node[] {
                new ChildNode("_basecannon_04_", true, new Node[] {
                    new ChildNode("_basecannon_04_roty_01_", true)
                })
            }),
            new ChildNode("_shipobj_03_", false)
        }),
        new ChildNode("_grid_", true)
    },
        new AnimationChecker(),
        new AnyChecker(CheckShipObjPosY_Equaled_Deck),
        new PartMatchNodeChecker("_heropos_01_", new NameChecker("_heropos_01_")),
        new PartMatchNodeChecker("_heropos_02_", new NameChecker("_heropos_02_")),
        new PartMatchNodeChecker("_heropos_03_", new NameChecker("_heropos_03_")),
        new PartMatchNodeChecker("_heropos_04_", new NameChecker("_heropos_04_")),
        new PartMatchNodeChecker("_heropos_05_", new NameChecker("_heropos_05_"))
    );

    //---
    private static readonly RootNode FORT_BASE_HIERARCHY = new RootNode(new Node[] {
        new ChildNode("_base_broken_01_", true, new Node[] {
            new ChildNode("_shipobj_01_", true),
            new ChildNode("_shipobj_02_", true),
            new ChildNode("_shipobj_03_", true),
            new ChildNode("_shipobj_04_", true),
            new ChildNode("_shipobj_05_", true),
            new ChildNode("_shipobj_06_", true),
            new ChildNode("_shipobj_07_", true),
            new ChildNode("_shipobj_08_", true),
            new ChildNode("_shipobj_09_", true),
            new ChildNode("_shipobj_10_", true),
            new ChildNode("_shipobj_11_", true),
            new ChildNode("_shipobj_12_", true),
            new ChildNode("_shipobj_13_", true),
            new ChildNode("_shipobj_14_", true),
            new ChildNode("_shipobj_15_", true),
            new ChildNode("_shipobj_16_", true),
            new ChildNode("_shipobj_17_", true),
            new ChildNode("_shipobj_18_", false),
            new ChildNode("_shipobj_19_", true)
        }),
        new ChildNode("_grid_", true)
    },
        new AnimationChecker(),
        new AnyChecker(CheckShipObjPosY_Equaled_Deck)
    );

    //---
    private static readonly RootNode FORT_SUB_HIERARCHY = new RootNode(new Node[] {
        new ChildNode("_base_broken_01_", true, new Node[] {
            new ChildNode("_shipobj_01_", true),
            new ChildNode("_shipobj_02_", true),
            new ChildNode("_shipobj_03_", true)
        }),
        new ChildNode("_grid_", true)
    },
        new AnimationChecker(),
        new AnyChecker(CheckShipObjPosY_Equaled_Deck)
    );

    //---
    private static readonly RootNode DRAGON_HIERARCHY = new RootNode(new Node[] {
        new ChildNode("_base_broken_01_", true, new Node[] {
            new ChildNode("_heropos_01_", true)
        }),
        new ChildNode("j_mune", true, null,
            new PartMatchNodeChecker("_baseobjroot_01_",  new NodeHierarchyChecker(
                new ChildNode("_baseobjroot_01_", true, new Node[] {
                        new ChildNode("_baseobj_01_", true, null, new AnimationChecker(), new AnyChecker(CheckLocalPosZero), new PartMatchNodeChecker("hide", new NameChecker("_baseobj_01_hide_01_")), new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_01_roty_01_")))
                })
            ))
        ),
        new ChildNode("_grid_", true)
    },
        new AnimationChecker(),
        new AnyChecker(CheckShipObjPosY_Equaled_Deck)
    );

    //---
    #endregion
    //-------------------------------


    private static readonly List<string> CHECK_RAM_MODELS = new List<string>()
    {
        "_ship_trans_basic_04_","_ship_trans_basic_05_","_ship_trans_basic_06_","_ship_trans_basic_07_","_ship_trans_basic_08_","_ship_trans_basic_09_","_ship_trans_basic_10_",
        "_ship_trans_assault_01_","_ship_trans_assault_02_","_ship_trans_assault_03_","_ship_trans_assault_04_","_ship_trans_assault_05_",
        "_ship_trans_assault_06_","_ship_trans_assault_07_","_ship_trans_assault_08_","_ship_trans_assault_09_"
    };

    //-------

    private static readonly CheckData[] CHECK_DATAS = new CheckData[]
    {
         new CheckData(MOTHER_HIERARCHY, "_ship_mother_basic_", "_ship_enemy_ghost_", "_ship_enemy_meiryu_", "_ship_enemy_royalnavy_", "_ship_enemy_ref_"),
        new CheckData(FORT_BASE_HIERARCHY, "_ship_fort_base_"),
        new CheckData(FORT_SUB_HIERARCHY, "_ship_fort_sub_"),
        new CheckData(DRAGON_HIERARCHY, "_ship_frigate_dragon_"),
         new CheckData(STANDARD_HIERARCHY, null)
    };

    //-----

    private static readonly string[] IGNORE_MODEL = new string[] { "_ship_frigate_dragon_", "_ship_trans_launcher_" };

    //-------------------------------
    //-------------------------------
    private void Start()
    {
        // Clears the logger's state from any earlier run before this run logs anew.
        Logger.Clear();
        // Start passes IGNORE_MODEL, so models whose paths contain _ship_frigate_dragon_ or
        // _ship_trans_launcher_ are skipped before any hierarchy is chosen.
        if(ShipHierarchyTest(IGNORE_MODEL))
        {
            // IntegrationTest.Pass and Fail record the result against this GameObject.
            IntegrationTest.Pass(gameObject);
        }
        else
        {
            IntegrationTest.Fail(gameObject);
            // Reached only on failure, after every model has been checked.
            Logger.OutErrorFile();
        }
    }

    /// <summary>
    /// Returns true only when every checked prefab passes. A failure or exception sets it false,
    /// but the loop keeps going so one run logs every model's problems.
    /// </summary>
    public static bool ShipHierarchyTest(string[] ignore_model)
    {
        var result = true;
        // Paths come back as PREFAB_PATH joined with the file name and include .meta files, which
        // the .prefab extension test in IsValidModel drops.
        var files = System.IO.Directory.GetFiles(PREFAB_PATH, "*", System.IO.SearchOption.TopDirectoryOnly);
        foreach(var path in files)
        {
            // The ignore list is tested first, then the naming rules; both overloads search the
            // whole path string.
            if(!IsValidModel(path, ignore_model)) continue;
            if(IsValidModel(path))
            {
                // The loaded root's name becomes model_name, which both picks the hierarchy and
                // labels every message.
                var root = ResourceLoader.Load(path) as GameObject;
                var model_name = root.name;
                var root_t = root.transform;
                // Only CheckHierarchy is guarded: an exception is logged with the model name,
                // counted as a failure, and the next file is processed.
                try
                {
                    if(CheckHierarchy(model_name, root_t))
                    {

                    }
                    else
                    {
                        result = false;
                    }
                }
                catch(Exception e)
                {
                    Debug.LogError($"{model_name}で例外が発生しました.");
                    Debug.LogException(e);
                    result = false;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Case-sensitive substring rules on the full path: it must end in .prefab, contain _ship_ and
    /// not contain _col_ or _idflag_. For example, .../_ship_trans_basic_04_.prefab passes and
    /// .../_ship_trans_basic_04_col_.prefab is rejected. The folder name has no _ship_, so that
    /// fragment must come from the file name.
    /// </summary>
    private static bool IsValidModel(string model)
    {
        if(System.IO.Path.GetExtension(model) != ".prefab") return false;
        if(model.IndexOf("_col_") >= 0) return false;
        if(model.IndexOf("_ship_") < 0) return false;
        if(model.IndexOf("_idflag_") > 0) return false;
        return true;
    }

    /// <summary>
    /// Case-sensitive substring test; an empty ignore array lets every path through.
    /// </summary>
    private static bool IsValidModel(string path, string[] ignore_model)
    {
        foreach(var ignore in ignore_model)
        {
            if(path.IndexOf(ignore) > -1) return false;
        }
        return true;
    }

    /// <summary>
    /// The first match wins, so the order of CHECK_DATAS matters. STANDARD_HIERARCHY is listed with
    /// a null name list and matches everything, so it sits last as the fallback.
    /// </summary>
    private static bool CheckHierarchy(string model_name, Transform t)
    {
        // Static initializers run in text order, which is why CHECK_DATAS is declared after the
        // hierarchies it references and the delegate fields are declared before the hierarchies
        // that capture them; reordering them would store nulls.
        foreach(var check_data in CHECK_DATAS)
        {
            if(check_data.IsMatch(model_name))
            {
                return check_data.Check(model_name, t);
            }
        }
        return true;
    }

    /// <summary>
    /// Sends messages to Unity's console through Debug.
    /// </summary>
    private static class Logger
    {
        private static List<string> error_list = new List<string>();
        private static string file_path = "C:/ship_hierarchy_error.txt";
        public static void Clear()
        {
            error_list.Clear();
        }

        public static void LogError(string msg)
        {
            Debug.LogError(msg);
        }

        public static void LogWarning(string msg)
        {
            Debug.LogWarning(msg);
        }

        public static void OutErrorFile()
        {

        }
    }

    /// <summary>
    /// A node of the expected tree holds a name looked up under a parent transform, whether its
    /// absence is an error, optional sub-nodes, and checkers run on the transform found.
    /// </summary>
    private abstract class Node
    {
        public string name { get; private set; }
        public bool is_need { get; private set; }
        public Node[] children { get; private set; }
        public Checker[] checkers { get; private set; }

        public Node(string name, bool is_need) : this(name, is_need, null, null) { }
        public Node(string name, bool is_need, Node[] children) : this(name, is_need, children, null) { }
        /// <summary>
        /// params lets the hierarchy tables list checkers inline after the children array; a null
        /// children or checkers array means none.
        /// </summary>
        public Node(string name, bool is_need, Node[] children, params Checker[] checkers)
        {
            this.name     = name;
            this.is_need  = is_need;
            this.children = children;
            this.checkers = checkers;
        }

        public abstract bool Check(string model_name, Transform parent);
    }

    private class ChildNode : Node
    {
        public ChildNode(string name, bool is_need) : base(name, is_need, null, null) { }
        public ChildNode(string name, bool is_need, Node[] children) : base(name, is_need, children, null) { }
        public ChildNode(string name, bool is_need, Node[] children, params Checker[] checkers) : base(name, is_need, children, checkers) { }

        public ChildNode(Node[] children)                            : base(null, true, children, null)   { }
        public ChildNode(Node[] children, params Checker[] checkers) : base(null, true, children, checkers) { }


        /// <summary>
        /// parent.Find(name) searches only direct children and returns the first one with that
        /// name, so a later sibling with the same name is never checked.
        /// </summary>
        public override bool Check(string model_name, Transform parent)
        {
            var node = parent.Find(name);
            bool result = true;
            // Checkers run before children, and each checker and child runs even after a failure
            // so that all problems are logged.
            if(node)
            {
                if(checkers != null)
                {
                    foreach(var checker in checkers)
                    {
                        if(!checker.Check(model_name, node, this)) result = false;
                    }
                }
                if(children != null)
                {
                    // Each entry in children is cast to ChildNode here.
                    foreach(ChildNode child in children)
                    {
                        if(!child.Check(model_name, node)) result = false;
                    }
                }
            }
            else if(is_need)
            {
                // A missing optional node passes silently and a missing required one fails once;
                // either way its subtree is not visited, so its missing descendants are not
                // reported separately.
                result = false;
                Logger.LogError($"{model_name}の{name}がありません.");
            }
            return result;
        }
    }

    private class RootNode : Node
    {
        public RootNode(Node[] children) : base(null, true, children, null)
        {
        }

        public RootNode(Node[] children, params Checker[] checkers) : base(null, true, children, checkers)
        {
        }

        /// <summary>
        /// The root transform is the prefab root itself, so checkers run on it directly and
        /// children are looked up beneath it; that is why a RootNode carries no name.
        /// </summary>
        public override bool Check(string model_name, Transform root)
        {
            bool result = true;
            if(checkers != null)
            {
                foreach(var checker in checkers)
                {
                    if(!checker.Check(model_name, root, this)) result = false;
                }
            }
            if(children != null)
            {
                foreach(ChildNode child in children)
                {
                    if(!child.Check(model_name, root)) result = false;
                }
            }
            return result;
        }
    }

    //------------------------

    private abstract class Checker
    {
        /// <summary>
        /// node is the hierarchy node that owns the checker, or null when PartMatchNodeChecker
        /// calls it.
        /// </summary>
        public abstract bool Check(string model_name, Transform t, Node node);
    }

    //----
    private class AnimationChecker : Checker
    {
        public override bool Check(string model_name, Transform t, Node node)
        {
            // Requires the legacy Animation component, not an Animator, on this exact transform.
            if(t.GetComponent<Animation>() == null)
            {
                Logger.LogError($"{model_name}の{node.name}にアニメーションがついてません.");
                return false;
            }
            return true;
        }
    }

    //-----
    private class NameChecker : Checker
    {
        private string name;

        public NameChecker(string name)
        {
            this.name = name;
        }

        public override bool Check(string model_name, Transform t, Node node)
        {
            // Exact, case-sensitive comparison with the transform's name; under
            // PartMatchNodeChecker it requires every node containing a keyword to have one
            // specific full name.
            var result = name == t.name;
            if(!result) Logger.LogError($"{model_name}の{t.name}は命名に誤りがあります. 想定:{name}");
            return result;
        }
    }

    //-----
    private class RegExpChecker : Checker
    {
        private string word;

        public RegExpChecker(string word)
        {
            this.word = word;
        }

        public override bool Check(string model_name, Transform t, Node node)
        {
            // word is a regular expression pattern, not literal text, so characters such as . or *
            // keep their regex meaning; a match anywhere in the name passes.
            var result = Regex.IsMatch(t.name, word);
            if(!result) Logger.LogError($"{model_name}の{t.name}は命名に誤りがあります.{word}という文字列を含む必要があります");
            return result;
        }
    }

    //-----
    private class PartMatchNodeChecker : Checker
    {
        private string match_word;
        private Checker checker;
        public PartMatchNodeChecker(string match_word, Checker checker)
        {
            this.match_word = match_word;
            this.checker = checker;
        }

        /// <summary>
        /// Applies the inner checker to t and to every descendant, active or not, whose name
        /// contains match_word. With "hide" and NameChecker("_baseobj_01_hide_01_"), a node named
        /// _baseobj_01_hide_02_ fails and one without "hide" in its name is ignored. If nothing
        /// matches, it returns true.
        /// </summary>
        public override bool Check(string model_name, Transform t, Node node)
        {
            var result = true;
            foreach(var child in t.GetComponentsInChildren<Transform>(true))
            {
                if(child.name.IndexOf(match_word) > -1)
                {
                    // Passes null as the node because matching descendants have no entry in the
                    // hierarchy tables.
                    if(!checker.Check(model_name, child, null)) result = false;
                }
            }
            return result;
        }
    }

    //-----
    private class NodeHierarchyChecker : Checker
    {
        private ChildNode check_node;
        public NodeHierarchyChecker(ChildNode check_node)
        {
            this.check_node = check_node;
        }
        /// <summary>
        /// Checks check_node under t's parent, so ChildNode.Check finds that parent's first child
        /// with check_node's name, which is t when sibling names are unique. In DRAGON_HIERARCHY
        /// this validates a _baseobjroot_01_ subtree wherever it sits beneath j_mune.
        /// </summary>
        public override bool Check(string model_name, Transform t, Node node)
        {
            return check_node.Check(model_name, t.parent);
        }
    }

    //-----
    private class AnyChecker : Checker
    {
        private Func<string, Transform, Node, bool>[] Funcs;
        public AnyChecker(params Func<string, Transform, Node, bool>[] Funcs)
        {
            this.Funcs = Funcs;
        }

        /// <summary>
        /// Runs every delegate with the same arguments and fails if any returns false; it does not
        /// stop early, so each delegate's messages still appear.
        /// </summary>
        public override bool Check(string model_name, Transform t, Node node)
        {
            var result = true;
            foreach(var Func in Funcs)
            {
                if(!Func(model_name, t, node)) result = false;
            }
            return result;
        }
    }
    //-------------
    private class CheckData
    {
        private RootNode target_hierarchy;
        private string[] models;

        public CheckData(RootNode target_hierarchy, params string[] models)
        {
            this.target_hierarchy = target_hierarchy;
            this.models = models;
        }

        public bool Check(string model_name, Transform root)
        {
            return target_hierarchy.Check(model_name, root);
        }

        /// <summary>
        /// Passing null as the only params argument stores a null array, which matches every model.
        /// Otherwise a name matches if it contains any listed fragment; for example,
        /// _ship_enemy_ghost_02_ selects the mother hierarchy.
        /// </summary>
        public bool IsMatch(string model_name)
        {
            if(models == null) return true;
            foreach(var target in models)
            {
                if(model_name.IndexOf(target) > -1) return true;
            }
            return false;
        }
    }
}
