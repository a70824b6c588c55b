/*
 * Packs order rectangles onto one plate and searches for the item order that uses the most plate
 * area. evaluate places items in list order at free corner points starting from (0,0), rejects
 * positions with isOverlap and isOverlap2, and scores the result as placed area over L*W. search
 * runs a tabu-style loop: each generation shuffles the current order several times, skips orders
 * already recorded in tabuTreeMap, and keeps the best. search1 instead scores every left rotation
 * of the width-sorted order. Each must first call getInitSolution or getInitSolution1, which build
 * the sorted list and the first best Solution.
 */
using log4net;
using SlabHandle;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MES.Interface
{
    public class Search
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Starts as the caller's list, but getInitSolution replaces it with a sorted copy, and
        /// search then moves it to each generation's winner.
        /// </summary>
        public List<SlabHandle.BP_ORDER_ITEM> initGhh; //初始解集合
        public List<SlabHandle.BP_ORDER_ITEM> bestGh;//最优解集合      
        public List<SlabHandle.BP_ORDER_ITEM> LocalGh;
        public List<SlabHandle.BP_ORDER_ITEM> tempGh; //临时解集合
        /// <summary>
        /// Generation number t at which search last replaced bestSolution.
        /// </summary>
        public int bestT;

        public Solution bestSolution;//最优解
        public Solution LocalSolution;
        public Solution tempSolution;//当前解
        /// <summary>
        /// These defaults apply to lists longer than 20 items, and search lowers both to 15 or 10
        /// for shorter lists. Both loop bounds are inclusive, so 20 gives 21 generations of 21
        /// candidates each.
        /// </summary>
        public int MAX_GEN = 20; //最大迭代次数
        public int N = 20; //领域的大小
        /// <summary>
        /// Starts at 0, and search never resets it, so calling search again on the same object does
        /// not repeat the loop.
        /// </summary>
        public int t;//迭代次数
        /// <summary>
        /// Records orders already tried. The key is ORD_NO+ORD_ITEM of the first item, and the tree
        /// under that key holds the remaining items in sequence.
        /// </summary>
        private Dictionary<string, TabuMapTree> tabuTreeMap = new Dictionary<string, TabuMapTree>();
        public Random random;
        public Instance instance;
        /// <summary>
        /// Plate length runs along x and width along y; isOverlap compares ORD_LEN with L and
        /// ORD_WID with W.
        /// </summary>
        private double L;//板坯长
        private double W;//板坯宽

        /// <summary>
        /// Copies the plate size and takes the item list by reference; nothing is sorted or
        /// evaluated until a search method runs.
        /// </summary>
        public Search(Instance instance)
        {
            this.instance = instance;
            this.initGhh = instance.squareList;
            this.L = instance.l;
            this.W = instance.w;

        }


        /// <summary>
        /// Needs a non-empty list because judge reads the first item. Example: 15 items lower both
        /// bounds to 15, giving 16 generations of 16 shuffles, at most 256 evaluations; 8 items end
        /// at 10, giving 11 by 11, or 121.
        /// </summary>
        public Solution search()
        {
            getInitSolution();
            if (initGhh.Count <= 20)
            {
                MAX_GEN = 15;
                N = 15;
            }
            // This test runs after the 20-item test, so lists of 10 or fewer end with the smaller
            // bounds.
            if (initGhh.Count <= 10)
            {
                MAX_GEN = 10;
                N = 10;
            }
            while (t <= MAX_GEN)
            {
                int f = 0;
                // Reset each generation so the local best is chosen only among this generation's
                // candidates; any placed area beats the zero starting rate.
                LocalSolution = new Solution();
                LocalSolution.rate = 0;
                while (f <= N)
                {
                    // Always shuffles initGhh, the previous generation's winner, so candidates
                    // within one generation do not build on each other.
                    tempGh = generateNewGh(initGhh, tempGh);
                    // Orders already recorded are skipped without evaluation, but the skipped draw
                    // still counts toward N.
                    if (judge(tempGh) == false)
                    {
                        enterTabooList(tempGh);
                        tempSolution = evaluate(tempGh);
                        // The strict comparison keeps the earlier candidate when rates are equal.
                        if (tempSolution.rate > LocalSolution.rate)
                        {
                            LocalGh = tempGh;
                            LocalSolution = tempSolution;

                        }
                    }
                    f++;
                }
                // Using >= lets a later generation with an equal rate replace the best, and bestT
                // then moves to that generation.
                if (LocalSolution.rate >= bestSolution.rate)
                {
                    bestT = t;
                    bestGh = LocalGh;
                    bestSolution = LocalSolution;

                }
                // If no candidate was accepted this generation, LocalGh still holds the last
                // accepted order, so the next generation reshuffles that one.
                initGhh = LocalGh;
                t++;
            }
            logger.InfoFormat("*组合匹配*---匹配订单数【{0}】==>>匹配到的订单数【{1}】==>>钢板号【{2}】==>>利用率【{3}】", bestSolution.squareList.Count, bestSolution.placeSquareList.Count, bestSolution.instance.plate_no, bestSolution.rate);
            return bestSolution;
        }

        //另一种搜索
        public Solution search1()
        {
            getInitSolution1();
            // Example: with [A,B,C,D], successive calls give BCDA, CDAB, DABC and then ABCD again,
            // so each rotation of the sorted order is scored once and the last repeats the initial
            // order.
            for (int a = 0; a < initGhh.Count; a++)
            {

                LocalSolution = new Solution();
                LocalSolution.rate = 0;
                tempGh = generateNewGh1(initGhh, tempGh);
                // evaluate copies the list into the Solution, so bestSolution keeps its order even
                // though generateNewGh1 keeps rotating the one list object that bestGh, tempGh and
                // initGhh all point to.
                tempSolution = evaluate(tempGh);
                // Only a strictly higher rate wins, so on ties the earlier order stays best,
                // including the initial sorted one.
                if (tempSolution.rate > bestSolution.rate)
                {
                    bestGh = tempGh;
                    bestSolution = tempSolution;
                }
            }
            logger.InfoFormat("*组合匹配*---匹配订单数【{0}】==>>匹配到的订单数【{1}】==>>钢板号【{2}】==>>利用率【{3}】", bestSolution.squareList.Count, bestSolution.placeSquareList.Count, bestSolution.instance.plate_no, bestSolution.rate);
            return bestSolution;

        }

        //评价函数
        public Solution evaluate(List<BP_ORDER_ITEM> squareList)
        {
            // Places items greedily: each item goes to the first free corner point that passes
            // isOverlap. Items that fit nowhere are left out of placeSquareList but stay in
            // squareList. Because the corner list is reshuffled after every placement, the same
            // order can score differently on repeated calls.
            Solution solution = new Solution();
            solution.instance = this.instance;
            // Takes a snapshot of the order, so later changes to the passed list do not alter this
            // Solution.
            solution.squareList = squareList.ToList();
            List<PlaceSquare> placeSquareList = new List<PlaceSquare>();
            List<PlacePoint> placePointList = new List<PlacePoint>();
            placePointList.Add(new PlacePoint(0, 0));
            for (int a = 0; a < squareList.Count; a++)
            {

                PlacePoint placePoint = null;
                bool isfind = false; //是否找到放置点
                BP_ORDER_ITEM square = squareList[a];

                for (int i = 0; i < placePointList.Count; i++)
                {
                    placePoint = placePointList[i];
                    PlaceSquare tempPlaceSquare = new PlaceSquare();
                    tempPlaceSquare.x = placePoint.x; tempPlaceSquare.y = placePoint.y;
                    tempPlaceSquare.l = Convert.ToDouble(square.ORD_LEN);
                    tempPlaceSquare.w = Convert.ToDouble(square.ORD_WID);
                    tempPlaceSquare.Ord_no = square.ORD_NO;
                    tempPlaceSquare.ORD_ITEM = square.ORD_ITEM;
                    tempPlaceSquare.BOI = square;
                    bool isOverlapFlag = isOverlap(placeSquareList, tempPlaceSquare);
                    if (isOverlapFlag == false)
                    {
                        isfind = true;
                        // The used corner is removed and two new ones are added: the item's far
                        // end at (x+len, y) and its far side at (x, y+wid).
                        placePointList.RemoveAt(i);
                        PlaceSquare placeSquare = new PlaceSquare();
                        placeSquare.x = placePoint.x; placeSquare.y = placePoint.y;
                        placeSquare.l = Convert.ToDouble(square.ORD_LEN);
                        placeSquare.w = Convert.ToDouble(square.ORD_WID);
                        placeSquare.Ord_no = square.ORD_NO;
                        placeSquare.ORD_ITEM = square.ORD_ITEM;
                        placeSquare.BOI = square;
                        placeSquareList.Add(placeSquare);
                        placePointList.Add(new PlacePoint(placePoint.x + Convert.ToDouble(square.ORD_LEN), placePoint.y));
                        placePointList.Add(new PlacePoint(placePoint.x, placePoint.y + Convert.ToDouble(square.ORD_WID)));
                        // The random order makes which free corner gets used next vary, and
                        // setting i to Count ends the corner scan for this item.
                        placePointList = placePointList.OrderBy(p => Guid.NewGuid().ToString()).ToList();
                        i = placePointList.Count;
                    }
                }

                // Rotation is tried only after the unrotated item has failed at every corner.
                if (!isfind && instance.isRotateEnable)
                {
                    double ql = Convert.ToDouble(square.ORD_LEN);
                    double qw = Convert.ToDouble(square.ORD_WID);
                    // Swaps the dimensions on the shared item itself, so the swap must be undone
                    // after the scan. A placed entry keeps the swapped l and w, while its BOI
                    // shows the restored values.
                    square.ORD_LEN = (decimal)qw;
                    square.ORD_WID = (decimal)ql;



                    for (int i = 0; i < placePointList.Count; i++)
                    {
                        placePoint = placePointList[i];
                        PlaceSquare tempPlaceSquare = new PlaceSquare();
                        tempPlaceSquare.x = placePoint.x; tempPlaceSquare.y = placePoint.y;
                        tempPlaceSquare.l = Convert.ToDouble(square.ORD_LEN); tempPlaceSquare.w = Convert.ToDouble(square.ORD_WID);
                        tempPlaceSquare.Ord_no = square.ORD_NO;
                        tempPlaceSquare.ORD_ITEM = square.ORD_ITEM;
                        tempPlaceSquare.BOI = square;
                        bool isOverlapFlag = isOverlap(placeSquareList, tempPlaceSquare);
                        if (isOverlapFlag == false)
                        {
                            isfind = true;
                            placePointList.RemoveAt(i);
                            PlaceSquare placeSquare = new PlaceSquare();
                            placeSquare.x = placePoint.x; placeSquare.y = placePoint.y;
                            placeSquare.l = Convert.ToDouble(square.ORD_LEN); placeSquare.w = Convert.ToDouble(square.ORD_WID);
                            placeSquare.Ord_no = square.ORD_NO;
                            placeSquare.ORD_ITEM = square.ORD_ITEM;
                            placeSquare.BOI = square;
                            placeSquareList.Add(placeSquare);
                            placePointList.Add(new PlacePoint(placePoint.x + Convert.ToDouble(square.ORD_LEN), placePoint.y));
                            placePointList.Add(new PlacePoint(placePoint.x, placePoint.y + Convert.ToDouble(square.ORD_WID)));
                            placePointList = placePointList.OrderBy(p => Guid.NewGuid().ToString()).ToList();
                            i = placePointList.Count;
                        }
                    }

                    square.ORD_LEN = (decimal)ql;
                    square.ORD_WID = (decimal)qw;
                }



            }

            solution.placeSquareList = placeSquareList;


            double rate = 0;
            double area = 0;

            foreach (PlaceSquare placeSquare in placeSquareList)
            {
                area += placeSquare.l * placeSquare.w;
            }

            // Example: on a 10x5 plate with items 6x5 then 4x5, the first goes to (0,0), leaving
            // corners (6,0) and (0,5). (0,5) fails because 5+5>5, but (6,0) fits because 6+4=10 is
            // not over L and edges touching at x=6 are allowed, giving area 50 and rate 1.0. With
            // nothing placed, the rate is 0.
            rate = area / (L * W);
            solution.rate = rate;

            return solution;
        }

        private double[] getMarks(PlacePoint placePoint, BP_ORDER_ITEM square, List<PlaceSquare> placeSquareList)
        {
            double numb = 0;
            double mark1 = -1;
            double mark2 = -1;
            PlaceSquare tempPlaceSquare = new PlaceSquare(); //AB横线
            tempPlaceSquare.x = placePoint.x; tempPlaceSquare.y = placePoint.y;
            tempPlaceSquare.l = Convert.ToDouble(square.ORD_LEN); tempPlaceSquare.w = Convert.ToDouble(square.ORD_WID);
            placeSquareList.Add(tempPlaceSquare);
            if (isOverlap(placeSquareList, tempPlaceSquare))
            {
                mark1 = -1;
            }
            else
            {
                numb = Math.Abs(placePoint.len - Convert.ToDouble(square.ORD_LEN));
                mark1 = 1 - numb / placePoint.len;
            }


            mark2 = -1;
            if (instance.isRotateEnable)//开启旋转
            {
                tempPlaceSquare = new PlaceSquare(); //AB横线
                tempPlaceSquare.x = placePoint.x; tempPlaceSquare.y = placePoint.y;
                tempPlaceSquare.l = Convert.ToDouble(square.ORD_WID); tempPlaceSquare.w = Convert.ToDouble(square.ORD_LEN);
                placeSquareList.Add(tempPlaceSquare);
                if (!isOverlap(placeSquareList, tempPlaceSquare))
                {
                    numb = Math.Abs(placePoint.len - Convert.ToDouble(square.ORD_WID));
                    mark2 = 1 - numb / placePoint.len;
                }
            }
            if (mark1 >= mark2)
            {
                return new double[] { -1, (int)((double)mark1 * 10) };
            }
            else
            {
                return new double[] { 1, (int)((double)mark2 * 10) };
            }

        }

        /// <summary>
        /// Returns true when the rectangle would leave the plate or collide with a placed one. An
        /// edge exactly at L or W still fits, because the tests use &gt;.
        /// </summary>
        public bool isOverlap(List<PlaceSquare> placeSquareList, PlaceSquare tempPlaceSquare)
        {
            if (tempPlaceSquare.l > L || tempPlaceSquare.w > W)
            {
                return true;
            }
            else if (tempPlaceSquare.x + tempPlaceSquare.l > L || tempPlaceSquare.y + tempPlaceSquare.w > W)
            {
                return true;
            }
            else
            {
                // Besides the shared-corner test, isOverlap2 checks for interior intersection. The
                // corner test also covers items of zero length or width, which isOverlap2 never
                // reports as overlapping.
                foreach (PlaceSquare placeSquare in placeSquareList)
                {
                    // A placed rectangle at the same corner counts as overlap.
                    if (placeSquare.x == tempPlaceSquare.x && placeSquare.y == tempPlaceSquare.y)
                    {
                        return true;
                    }

                    if (isOverlap2(placeSquare, tempPlaceSquare))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool isOverlap2(PlaceSquare placeSquare, PlaceSquare tempPlaceSquare)
        //使用判断两个矩形是否相交判断两个正方形是否重叠
        {
            // Intersects the two x ranges and the two y ranges; the rectangles overlap only when
            // both intersections have positive length. Example: [0,6] and [6,10] give maxX 6 and
            // minX 6, so a shared edge is not an overlap.
            double maxX = Math.Max(placeSquare.x, tempPlaceSquare.x);
            double maxY = Math.Max(placeSquare.y, tempPlaceSquare.y);
            double minX = Math.Min((placeSquare.x + placeSquare.l), (tempPlaceSquare.x + tempPlaceSquare.l));
            double minY = Math.Min((placeSquare.y + placeSquare.w), (tempPlaceSquare.y + tempPlaceSquare.w));

            if (maxX >= minX || maxY >= minY)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public void getInitSolution()
        {
            // Sorts widest first because evaluate places items in list order; ToList builds a new
            // list, so the caller's list keeps its order.
            initGhh = initGhh.OrderByDescending(p => p.ORD_WID).ToList(); //按宽度降序排序
            bestSolution = evaluate(this.initGhh);
            tempSolution = bestSolution;
            // All four order fields now point at the same sorted list.
            bestGh = this.initGhh;
            tempGh = this.initGhh;
            LocalGh = this.initGhh;


        }
        /// <summary>
        /// Does the same as getInitSolution. search1 depends on initGhh being this fresh copy,
        /// because generateNewGh1 swaps items in place.
        /// </summary>
        public void getInitSolution1()
        {
            initGhh = initGhh.OrderByDescending(p => p.ORD_WID).ToList(); //按宽度降序排序
            bestSolution = evaluate(this.initGhh);
            tempSolution = bestSolution;
            bestGh = this.initGhh;
            tempGh = this.initGhh;
            LocalGh = this.initGhh;


        }

        /// <summary>
        /// Records an order under its first item's key. The TabuMapTree add call starts at index 1,
        /// so the tree stores the remaining items as a path beneath that root.
        /// </summary>
        public void enterTabooList(IList<BP_ORDER_ITEM> squareList)
        {
            if (tabuTreeMap == null)
            {
                tabuTreeMap = new Dictionary<string, TabuMapTree>();
            }
            BP_ORDER_ITEM square = squareList[0];
            string id = square.ORD_NO + square.ORD_ITEM;
            if (tabuTreeMap.Keys.Contains(id))
            {

                tabuTreeMap[id].add(squareList, 1);
            }
            else
            {
                TabuMapTree tt = new TabuMapTree();
                tt.nodeSquare = square;
                tt.add(squareList, 1);
                tabuTreeMap.Add(id, tt);
            }

        }

        //产生新的解
        public List<SlabHandle.BP_ORDER_ITEM> generateNewGh(List<SlabHandle.BP_ORDER_ITEM> localGh, List<SlabHandle.BP_ORDER_ITEM> tempGh)
        {
            // The incoming tempGh is overwritten and only localGh is used; localGh itself is left
            // unchanged, because ToList builds a new shuffled list.
            tempGh = localGh;

            tempGh = tempGh.OrderBy(p => Guid.NewGuid().ToString()).ToList();//每次生成新的解是把数据重新洗牌


            return tempGh;
        }

        /// <summary>
        /// Rotates localGh left by one in place by swapping each adjacent pair in turn, so [A,B,C]
        /// becomes [B,A,C] and then [B,C,A]. A list of fewer than two items comes back unchanged.
        /// </summary>
        public List<SlabHandle.BP_ORDER_ITEM> generateNewGh1(List<SlabHandle.BP_ORDER_ITEM> localGh, List<SlabHandle.BP_ORDER_ITEM> tempGh)
        {

            SlabHandle.BP_ORDER_ITEM square;//临时变量
            SlabHandle.BP_ORDER_ITEM square2;//临时变量
            tempGh = localGh;
            for (int i = 0; i < localGh.Count - 1; i++)
            {
                int pos1 = i;
                int pos2 = i + 1;
                square = tempGh[pos1];
                square2 = tempGh[pos2];
                tempGh[pos1] = square2;
                tempGh[pos2] = square;
            }
            this.initGhh = tempGh;
            return tempGh;

        }

        /// <summary>
        /// Returns true when this exact order was recorded by enterTabooList: the first item
        /// selects the tree, and contains follows the rest from index 1. Throws on an empty list.
        /// </summary>
        public bool judge(IList<SlabHandle.BP_ORDER_ITEM> Gh)
        {
            SlabHandle.BP_ORDER_ITEM square = Gh[0];
            string id = square.ORD_NO + square.ORD_ITEM;
            if (tabuTreeMap.Keys.Contains(id))
            {
                return tabuTreeMap[id].contains(Gh, 1);
            }
            return false;

        }
        public bool isEq(Square square1, Square square2)
        {
            return square1.id.Equals(square2.id);
        }
    }
}
