/*
 * Turns server JSON into the shared media state held by GlobalMediaInfo. processCategory reads the
 * category list from a finished WWW request and registers, for each kept category, its info, its
 * second-level menu with parent-code links and its sort menu, then sets the tab order.
 * processCategoryItem and processTopicItem take a JSON string for one category code. They build
 * MovieVo items, prefix relative URLs with LocalURLHost, add the items to the TabInfo returned for
 * that code and recompute its page counts. The methods are protected, so derived components call
 * them with responses they have fetched.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabInfoUtil : MonoBehaviour
{
    /// <summary>
    /// Nothing is stored unless the request has no error and rc is 0. Optional parts of a category
    /// have their own try blocks. An exception while reading code, name, template or bitrate
    /// reaches the outer catch instead, which logs it and skips the remaining categories and the
    /// SetTabCode call.
    /// </summary>
    protected void processCategory(WWW www, bool ignoreLocal)
    {
        if (String.IsNullOrEmpty(www.error))
        {
            string json = Encoding.UTF8.GetString(www.bytes);
            Debug.Log(json);
            try
            {
                //解析json字符串
                JsonData jd = JsonMapper.ToObject(json);

                if (((int)jd["rc"]) == 0)
                {
                    JsonData body = jd["body"];
                    JsonData categoryJson = body["categorys"];
                    if (categoryJson.Count > 0)
                    {
                        List<string> myTabCode = new List<string>();
                        for (int i = 0; i < categoryJson.Count; i++)
                        {
                            string code = (string)categoryJson[i]["code"];

                            // With ignoreLocal set, the assist and BDBF categories are skipped
                            // before anything about them is stored.
                            if (ignoreLocal && (code == SystemConfig.VRASSISTCode || code == SystemConfig.BDBFCode))
                                continue;

                            myTabCode.Add(code);
                            //保存一级栏目信息
                            TabCodeInfo info = new TabCodeInfo();
                            info.code = (string)categoryJson[i]["code"];
                            info.name = (string)categoryJson[i]["name"];
                            info.template = (string)categoryJson[i]["template"];
                            info.bitrate = (string)categoryJson[i]["bitrate"];
                            try
                            {
                                info.icon = (string)categoryJson[i]["icon"];
                                info.copyRight = (string)categoryJson[i]["copyright"];
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.Message);
                            }


                            // Registered before sub-categories and sort keys are read, so the
                            // category is kept even if those later blocks fail.
                            GlobalMediaInfo.getInstance().AddTabCodeInfo(info.code, info);

                            //保存二级菜单信息
                            try
                            {
                                // A missing or bad subCategories entry is caught below and only
                                // skips this category's second menu.
                                JsonData subcategoryJson = categoryJson[i]["subCategories"];
                                if (subcategoryJson.Count > 0)
                                {
                                    List<TabCodeInfo> second = new List<TabCodeInfo>();

                                    TabCodeInfo allInfo = new TabCodeInfo();
                                    allInfo.name = "全部";
                                    allInfo.code = info.code;
                                    allInfo.template = info.template;
                                    allInfo.copyRight = info.copyRight;
                                    second.Add(allInfo);
                                    GlobalMediaInfo.getInstance().AddPCode(allInfo.code, info.code);

                                    for (int j = 0; j < subcategoryJson.Count; j++)
                                    {
                                        TabCodeInfo itemInfo = new TabCodeInfo();

                                        itemInfo.name = (string)subcategoryJson[j]["name"];
                                        itemInfo.code = (string)subcategoryJson[j]["code"];
                                        itemInfo.template = info.template;
                                        itemInfo.copyRight = info.copyRight;

                                        second.Add(itemInfo);
                                        // Each child code is linked to its parent code.
                                        // processCategoryItem and UIItem.checkShowCorner compare
                                        // GetPCode results against parent codes such as the assist
                                        // code.
                                        GlobalMediaInfo.getInstance().AddPCode(itemInfo.code, info.code);

                                        GlobalMediaInfo.getInstance().AddTabCodeInfo(itemInfo.code, itemInfo);
                                    }

                                    // The menu holds the 全部 entry followed by the sub-categories
                                    // in server order. With no sub-categories, no menu is stored.
                                    GlobalMediaInfo.getInstance().AddSecondMenu((string)categoryJson[i]["code"], second);
                                }
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.Message);
                            }


                            // The TJ category never gets a sort menu, even if its JSON lists sort
                            // keys.
                            if (info.code != SystemConfig.TJCode)
                            {
                                //保存排序菜单信息
                                try
                                {
                                    // A missing sortKeys entry is caught and logged, which leaves
                                    // the category without sort options.
                                    JsonData sortKeys = categoryJson[i]["sortKeys"];
                                    if (sortKeys.Count > 0)
                                    {
                                        List<SortInfo> sortList = new List<SortInfo>();

                                        for (int j = 0; j < sortKeys.Count; j++)
                                        {
                                            SortInfo sortInfo = new SortInfo();
                                            sortInfo.sortKey = (string)sortKeys[j]["key"];
                                            sortInfo.name = (string)sortKeys[j]["name"];

                                            sortList.Add(sortInfo);
                                        }
                                        GlobalMediaInfo.getInstance().AddSortMenu(info.code, sortList);
                                        // The first sort key becomes the default selection; the
                                        // Count > 0 check keeps sortList[0] valid.
                                        GlobalMediaInfo.getInstance().SetSelectedSortMenu(info.code, sortList[0].sortKey);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Debug.Log(e.Message);
                                }
                            }
                        }

                        //初始化仅直接加入栏目，专题，增值栏目在内容存在的情况下渲染添加
                        if (myTabCode[0] != GlobalVRAssist.getInstance().AssistCode)
                        {
                            // Runs only when the first kept code is not the assist code; otherwise
                            // this call sets no tab order.
                            string[] tabCodeArray = myTabCode.ToArray();
                            GlobalMediaInfo.getInstance().SetTabCode(tabCodeArray);
                        }
                    }

                    Debug.Log("refresh tab code info 数据加载完成...");
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        else
        {
            Debug.Log("网络出错，获取媒体信息失败...");
        }
    }

    /// <summary>
    /// Parses one page of items for categoryCode. sortKey and pageIndex are not read here; the page
    /// number comes from body.pageIndex. An empty string returns at once, and a non-zero rc changes
    /// nothing. Ordinary categories append the page. Categories whose parent code is the assist
    /// code skip the page check, and they replace their data when the item codes differ from what
    /// is held.
    /// </summary>
    protected void processCategoryItem(string json, string categoryCode, string sortKey, int pageIndex)
    {
        //判断是否是VR助手，VR助手不依靠totalCount加载
        bool isAssist = GlobalMediaInfo.getInstance().GetPCode(categoryCode) == GlobalVRAssist.getInstance().AssistCode;

        if (json == string.Empty)
            return;
        //解析json字符串
        JsonData jd = JsonMapper.ToObject(json);

        if (((int)jd["rc"]) == 0)
        {
            JsonData body = jd["body"];
            TabInfo tabInfo = GlobalMediaInfo.getInstance().GetTabInfo(categoryCode);
            // Drops a page whose start index is already covered by data, so a repeated or late
            // response adds no duplicates. Example: with PAGESIZE 100 and 200 items held, pageIndex 2
            // gives 100 < 200 and is ignored, while pageIndex 3 gives 200, which is not greater than
            // 200, so it is added.
            if (!isAssist && tabInfo.data.Count > (((int)body["pageIndex"]) - 1) * SystemConfig.PAGESIZE)
            {
                return;
            }
            JsonData itemsInfo = body["categorysItems"];

            List<MovieVo> list = new List<MovieVo>();
            for (int i = 0; i < itemsInfo.Count; i++)
            {
                MovieVo vo = JsonUtils.jsonToMovieVo(itemsInfo[i], categoryCode);
                // A URL with no "http" anywhere in it counts as relative and gets LocalURLHost
                // prepended. processTopicItem applies the same rule.
                if (!vo.playUrl.Contains("http"))
                {
                    vo.playUrl = SystemConfig.LocalURLHost + vo.playUrl;
                }
                if (!vo.horizontalPic.Contains("http"))
                {
                    vo.horizontalPic = SystemConfig.LocalURLHost + vo.horizontalPic;
                }
                if (!vo.verticalPic.Contains("http"))
                {
                    vo.verticalPic = SystemConfig.LocalURLHost + vo.verticalPic;
                }

                list.Add(vo);
            }

            if (isAssist)
            {
                //如果仅增值栏目返回与当前数据不同，更新当前justupdate数据
                if (!isEqual(list, tabInfo.data))
                {
                    Debug.Log("refresh not equal " + categoryCode);
                    GlobalVRAssist.getInstance().ContentChange = true;
                    // The data is replaced rather than appended, so the tab holds exactly the
                    // latest response.
                    tabInfo.data.Clear();
                    for (int i = 0; i < list.Count; i++)
                    {
                        tabInfo.data.Add(list[i]);
                    }
                }

                // Added on every assist response, changed or not, so TotalCount accumulates over
                // all the assist sub-categories processed.
                GlobalVRAssist.getInstance().TotalCount += tabInfo.data.Count;

            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    tabInfo.data.Add(list[i]);
                }
            }
            tabInfo.totalCount = (int)body["totalCount"];
            int pageitem = SystemConfig.getPageItemSize(tabInfo.pageTemplate);
            // Ceiling division. Example: 17 items with 6 per page give (17 + 5) / 6 = 3 pages.
            tabInfo.totalPage = (tabInfo.totalCount + pageitem - 1) / pageitem;
            // Counts only the pages already loaded. Example: with 6 per page, totalCount 40 and 13
            // items held give totalPage 7 but displayablePage 3.
            tabInfo.displayablePage = (tabInfo.data.Count + pageitem - 1) / pageitem;

            Debug.Log("refresh " + categoryCode + " 数据加载完成..." + list.Count);

        }
    }

    /// <summary>
    /// Parses a topic response. It signals success with a code field of "SUCCESS" instead of rc,
    /// and it lists every item in categoryItemVOs without paging. An empty string returns at once.
    /// </summary>
    protected void processTopicItem(string json, string categoryCode)
    {
        if (json == string.Empty)
            return;
        //解析json字符串
        JsonData jd = JsonMapper.ToObject(json);

        if (((string)jd["code"]) == "SUCCESS")
        {
            TabInfo tabInfo = GlobalMediaInfo.getInstance().GetTabInfo(categoryCode);
            JsonData itemsInfo = jd["categoryItemVOs"];

            List<MovieVo> list = new List<MovieVo>();
            for (int i = 0; i < itemsInfo.Count; i++)
            {
                MovieVo vo = JsonUtils.jsonToMovieVo(itemsInfo[i], categoryCode);
                if (!vo.playUrl.Contains("http"))
                {
                    vo.playUrl = SystemConfig.LocalURLHost + vo.playUrl;
                }
                if (!vo.horizontalPic.Contains("http"))
                {
                    vo.horizontalPic = SystemConfig.LocalURLHost + vo.horizontalPic;
                }
                if (!vo.verticalPic.Contains("http"))
                {
                    vo.verticalPic = SystemConfig.LocalURLHost + vo.verticalPic;
                }

                list.Add(vo);
            }

            for (int i = 0; i < list.Count; i++)
            {
                tabInfo.data.Add(list[i]);
            }
            // totalCount is this response's item count, while displayablePage counts all items
            // held, so the two agree only when the tab was empty before. UIItemDetailBtn.OnTarget
            // requests topic data only while the topic tab's totalCount is 0 or less.
            tabInfo.totalCount = list.Count;
            int pageitem = SystemConfig.getPageItemSize(tabInfo.pageTemplate);
            tabInfo.totalPage = (tabInfo.totalCount + pageitem - 1) / pageitem;
            tabInfo.displayablePage = (tabInfo.data.Count + pageitem - 1) / pageitem;

            Debug.Log("refresh " + categoryCode + " 数据加载完成..." + list.Count);

        }
    }

    /// <summary>
    /// Compares two lists by item code, position by position, and ignores other fields. A different
    /// length or order counts as unequal: [a, b] against [b, a] is false.
    /// </summary>
    private bool isEqual(List<MovieVo> data1, List<MovieVo> data2)
    {
        if (data1.Count != data2.Count)
            return false;
        for (int i = 0; i < data1.Count; i++)
        {
            if (data1[i].code != data2[i].code)
                return false;
        }
        return true;
    }
}
