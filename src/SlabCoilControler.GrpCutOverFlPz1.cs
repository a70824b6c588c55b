/*
 * Removes a grinding allowance from a copy of a special-steel slab's thickness and passes that
 * copy to ResetGrpInfoPz1 with the plate group.
 */
using log4net;
using Newtonsoft.Json;
using SlabHandle.Enity;
using SOA.Persistent;
using System;
using System.Linq;
using System.Data;
using MES.Interface;

namespace SlabHandle
{
    public partial class SlabCoilControler
    {
        #region 特殊钢验证




        /// <summary>
        /// 头尾坯切边
        /// </summary>
        /// <param name="tSlab"></param>
        /// <param name="tpg"></param>
        public void GrpCutOverFlPz1(TB_SLAB tSlab, TB_PLATE_GRP tpg)
        {
            // The reduced thickness is written to this copy, and tSlab itself is never assigned.
            TB_SLAB tSlab01 = tSlab.DeepCopy();
            string strOverFl = "正常";
            decimal CUTTING_SIDE_QTY = 0;
            // OVER_FL codes 2 or 5 give the head-slab label, 3 or 6 the tail-slab label, and any
            // other code keeps the normal label.
            if (tSlab.OVER_FL == "2" || tSlab.OVER_FL == "5")
            {
                strOverFl = "头坯";
            }
            if (tSlab.OVER_FL == "3" || tSlab.OVER_FL == "6")
            {
                strOverFl = "尾坯";
            }
            if (gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL).Count() > 0)
            {
                if (tSlab.THK == 150 || tSlab.THK == 220 || tSlab.THK == 260 || tSlab.THK == 320 || tSlab.THK == 370 || tSlab.THK == 460)
                {
                    // A row matches on grade, slab thickness, label, PLT "C1", and tpg.THK within
                    // THK_MIN to THK_MAX inclusive.
                    if (gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C1" && p.THK_MIN <= tpg.THK && p.THK_MAX >= tpg.THK).Count() > 0)
                    {
                        // The allowance is the first match's upper plus lower grind, e.g. 5 + 5 =
                        // 10 turns a 220 slab into 210.
                        CUTTING_SIDE_QTY = gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C1" && p.THK_MIN <= tpg.THK && p.THK_MAX >= tpg.THK).FirstOrDefault().UPPER_GRIND_THK + gltSPECIAL_VARIETIES.Where(p => p.STLGRD == tSlab.STEEL_GRD_DETAIL && p.SLAB_THK == tSlab.THK && p.OVER_FL == strOverFl && p.PLT == "C1" && p.THK_MIN <= tpg.THK && p.THK_MAX >= tpg.THK).FirstOrDefault().LOWER_GRIND_THK;
                    }
                    // With no matching row the subtraction is zero.
                    tSlab01.THK = tSlab01.THK - CUTTING_SIDE_QTY;
                }
            }
            // Runs for every slab, adjusted or not.
            ResetGrpInfoPz1(tSlab01, true, tpg);
        }
        #endregion


    }
}
