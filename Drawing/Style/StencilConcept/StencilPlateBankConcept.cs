/*
 * Holds the list of stencil names with a matching list of descriptions, and turns a chosen name
 * into a new stencil object. The constructor fills both lists in step, so the description at index
 * i belongs to the name at index i. GetAllName and GetAllComment hand out those lists, and
 * GetObject checks a name against the name list before creating the matching StencilPlate
 * subclass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeMex.Drawing.Style.StencilConcept
{
    /// <summary>
    /// 用于创建样版的类库，包含样版的名称、注释和实体
    /// </summary>
    public class StencilPlateBankConcept : StencilPlateBank
    {
        /// <summary>
        /// 起初用于存储样版的名称
        /// </summary>
        private List<string> _stencilPlateNames;
        /// <summary>
        /// 起初用于存储样版的注释
        /// </summary>
        private List<string> _stencilPlateComment;

        /// <summary>
        /// 初始化样版库
        /// </summary>
        public StencilPlateBankConcept()
        {
            _stencilPlateNames = new List<string>();
            _stencilPlateComment = new List<string>();

            // Each name is added together with its description, since adding one alone would shift
            // every later pairing. Each name also needs a case in GetObject, or it is listed but
            // yields null.
            _stencilPlateNames.Add("ArkansasTreveler");
            _stencilPlateComment.Add("阿肯色洲旅者");

            _stencilPlateNames.Add("ArksasSnowFlake");
            _stencilPlateComment.Add("阿肯色洲雪片");

            _stencilPlateNames.Add("ArtSquare");
            _stencilPlateComment.Add("艺术方块");

            _stencilPlateNames.Add("ArmyStar");
            _stencilPlateComment.Add("陆军之星");

            _stencilPlateNames.Add("IceCream");
            _stencilPlateComment.Add("冰激凌");
        }

        /// <summary>
        /// 获取所有样版名称
        /// </summary>
        public override List<string> GetAllName()
        {
            // Returns the stored list itself, not a copy, so a caller that changes it changes the
            // bank's names.
            return _stencilPlateNames;
        }

        /// <summary>
        /// 通过名称实例化对象
        /// </summary>
        /// <param name="name">样版名</param>
        public override StencilPlate GetObject(string name)
        {
            // A name not in the list, including null, returns null before the switch is reached.
            // Matching is exact and case-sensitive, and each call creates a new instance.
            if (_stencilPlateNames.Contains(name) == true)
            {
                switch (name)
                {
                    case "StencilTest":
                        return new StencilTest();
                    case "ArkansasTreveler":
                        return new StencilArkansasTreveler();
                    case "ArksasSnowFlake":
                        return new StencilArksasSnowFlake();
                    case "ArtSquare":
                        return new StencilArtSquare();
                    case "ArmyStar":
                        return new StencilArmyStar();
                    case "IceCream":
                        return new StencilIceCream();
                    default:
                        return null;
                }
            }

            return null;
        }

        /// <summary>
        /// 获取注释列表
        /// </summary>
        public override List<string> GetAllComment()
        {
            // Also the stored list itself, kept in step with GetAllName.
            return _stencilPlateComment;
        }
    }
}
