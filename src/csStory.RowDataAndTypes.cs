/*
 * Holds the per-row helpers of the story player's RowData and the enums that the story code
 * shares. RowData walks a list of SceneData rows (_arrayDatas), using _currentIndex as its cursor.
 * The jump methods move that cursor by small_id, and the row getters copy the current state into a
 * new RowData. setContinueSceneData rebuilds the screen for a resumed save: it replays rows from
 * the start, follows J links and saved choices through setJumpedIndex, and carries the last
 * non-empty music, camera, shader, depth-of-field, opacity and sprite layers into the saved row.
 * The remaining members read sprite layers for character numbers, resource lists and text with its
 * control codes removed.
 */
using System.Collections.Generic;

public partial class csStory {
    public partial class RowData  {
        /// <summary>
        /// Immutable pair of column names, one front and one target, set only through the
        /// constructor.
        /// </summary>
        public class RowPriority {
            private string _frontColumn = null;
            private string _targetColumn = null;
            public RowPriority(string front, string target) {
                _frontColumn = front;
                _targetColumn = target;
            }
            public string FrontColumn { get { return _frontColumn; } }
            public string TargetColumn { get { return _targetColumn; } }
        }

        /// <summary>Debug 顯性訂製化偵錯</summary>
        public void showDebug()
        {
            // Each @@ in the format string is filled, in order, by the argument in the same
            // position, so adding a field needs a placeholder and an argument at matching places.
            MyDebug.LogFotmat( "arrayDatas = @@, curIdx = @@, isHaveData = @@, _idx = @@, _page = @@, link = @@," +
                    "content = @@, animation = @@, sound = @@, bgm = @@, vib = @@, uCharNo = @@, uCharNo2 = @@," +
                    "viewtype = @@, uImgNo = @@",
                    _arrayDatas, _currentIndex, _isHaveData, _idx, _page, _link,
                    _content, _animation, _sound, _bgm, _isVibe, _uCharNo, _uCharNo2,
                    _viewType, _uImgNo
                    );
        }

        /// <summary>
        /// 直接依照目前的 Index 資料
        /// </summary>
        /// <returns></returns>
        public RowData getDirectCurrentRow() {
            // The copy and the load run on the new object, not on this one.
            // copyWithoutResourcesRowData fills it from this row, then setCurrentDataFromSceneData
            // loads its fields from the scene row at its cursor.
            RowData result = new RowData();
            result.copyWithoutResourcesRowData( this );
            result.setCurrentDataFromSceneData();

            return result;
        }
       
        /// <summary>
        /// 設定下一個顯示的 SceneData 跳轉標籤
        /// </summary>
        /// <param name="smallId">The small identifier.</param>
        /// <returns><c>true</c> if have data; otherwise, <c>false</c>.</returns>
        public bool setJumpNextSmallId(string smallId) {
            // The row the cursor is on before the call is never compared, because each pass
            // advances first. If no later row has smallId, the loop runs until
            // setNextDataFromSceneData returns false, and IsHaveData then reports what that left.
            if (C.IsShowStoryDebugLog) MyDebug.Log("Set Jump Data Index before : " + _currentIndex);
            while (setNextDataFromSceneData()) {
                if (_arrayDatas[_currentIndex].small_id.Equals(smallId))
                    break;
            }

            if (C.IsShowStoryDebugLog) MyDebug.Log("Set Jump Data Index after : " + _currentIndex);

            // Marked as a new row whether or not the target was found.
            _isNewRow = true;
            
            return IsHaveData;
        }

        /// <summary>
        /// 設定上一個顯示的 SceneData 跳轉標籤
        /// </summary>
        /// <param name="smallId">The small identifier.</param>
        /// <returns><c>true</c> if have data; otherwise, <c>false</c>.</returns>
        public bool setJumpPrevSmallId(string smallId) {
            if (C.IsShowStoryDebugLog) MyDebug.Log("Set Jump Data Index before : " + _currentIndex);
            // Mirror of setJumpNextSmallId, stepping backwards. The starting row is skipped, and a
            // missing smallId runs the loop until setPrevDataFromSceneData returns false.
            while (setPrevDataFromSceneData()) {
                if (_arrayDatas[_currentIndex].small_id.Equals(smallId))
                    break;
            }
            
            if (C.IsShowStoryDebugLog) MyDebug.Log("Set Jump Data Index after : " + _currentIndex);

            _isNewRow = true;
            
            return IsHaveData;
        }

        /// <summary>
        /// 檢查index是否有可以存檔的資訊
        /// </summary>
        /// <param name="index">Index.</param>
        public bool checkEnableSavedata(string index) {
            // The string is parsed to an int and compared with each row's idx, not with its list
            // position.
            int checkIndex = csAssistFunc.ToInt(index);
            bool isEnableSave = false;
            
            // Linear search over every loaded row. An empty list gives false.
            if (_arrayDatas.Count > 0) {
                foreach (SceneData i in _arrayDatas) {
                    if (i.idx == checkIndex) {
                        isEnableSave = true;
                        break;
                    }
                }
            }
            
            return isEnableSave;
        }

        /// <summary>將 目前畫面資料緩存 取代 目前資料 </summary>
        public void setContinueSceneData( csStorySaveManager saveManager ) {

            // Idx is the saved row's idx value, which is matched against SceneData.idx below.
            string columnIndex = saveManager.Idx;
            // With no rows there is nothing to replay, so _currentIndex and the rows stay
            // untouched.
            if( _arrayDatas.Count <= 0 )
                return;
            
            int currentIndex = csAssistFunc.ToInt( columnIndex );
            SceneData resultData = null;
            // 記錄上一次的資料
            string recordBgm = null;
            string recordCam = null;
            string recordShader = null;
            string recordDof = null;
            string recordTranslate = null;
            // One slot per layer position: two backgrounds, seven images, four CG effects, two
            // background effects, one heroine and three front effects. A row whose layer array is
            // longer than these sizes would index past them.
            SceneData.SpriteData[] recordBG = new SceneData.SpriteData[2];
            SceneData.SpriteData[] recordIMG = new SceneData.SpriteData[7];
            SceneData.SpriteData[] recordEF_CG = new SceneData.SpriteData[4];
            SceneData.SpriteData[] recordEF_BG = new SceneData.SpriteData[2];
            SceneData.SpriteData[] recordHeroin = new SceneData.SpriteData[1];
            SceneData.SpriteData[] recordEF_F = new SceneData.SpriteData[3];
            
            // Replays rows from the start in play order. Each row's non-empty values overwrite the
            // records before the idx test, so the saved row's own values are recorded too and
            // every record holds the latest value seen on the path.
            for (int i = 0; i < _arrayDatas.Count; i++) {
                SceneData tmpData = _arrayDatas[i];
                if (!string.IsNullOrEmpty(tmpData.bgm))
                    recordBgm = tmpData.bgm;
                if (!string.IsNullOrEmpty(tmpData.cam))
                    recordCam = tmpData.cam;
                if (!string.IsNullOrEmpty(tmpData.translate))
                    recordTranslate = tmpData.translate;
                if (!string.IsNullOrEmpty(tmpData.shader))
                    recordShader = tmpData.shader;
                if (!string.IsNullOrEmpty(tmpData.dof))
                    recordDof = tmpData.dof;
                for (int n = 0; n < tmpData.bg.Length; n++) {
                    if (tmpData.bg[n] != null && !tmpData.bg[n].IsNullOrEmpty())
                        recordBG[n] = tmpData.bg[n];
                }
                for (int n = 0; n < tmpData.img.Length; n++) {
                    if (tmpData.img[n] != null && !tmpData.img[n].IsNullOrEmpty())
                        recordIMG[n] = tmpData.img[n];
                }
                for (int n = 0; n < tmpData.ef_cg.Length; n++) {
                    if (tmpData.ef_cg[n] != null && !tmpData.ef_cg[n].IsNullOrEmpty())
                        recordEF_CG[n] = tmpData.ef_cg[n];
                }
                for (int n = 0; n < tmpData.ef_bg.Length; n++) {
                    if (tmpData.ef_bg[n] != null && !tmpData.ef_bg[n].IsNullOrEmpty())
                        recordEF_BG[n] = tmpData.ef_bg[n];
                }
                for (int n = 0; n < tmpData.heroine.Length; n++) {
                    if (tmpData.heroine[n] != null && !tmpData.heroine[n].IsNullOrEmpty())
                        recordHeroin[n] = tmpData.heroine[n];
                }
                for (int n = 0; n < tmpData.ef_f.Length; n++) {
                    if (tmpData.ef_f[n] != null && !tmpData.ef_f[n].IsNullOrEmpty())
                        recordEF_F[n] = tmpData.ef_f[n];
                }

                // 如果目前Index 等於資料 就是要找的資料
                if (tmpData.idx == currentIndex) {
                    _currentIndex = i;
                    resultData = tmpData;
                    break;
                }
                // Moves i to the row before a jump target so that the loop's i++ lands on it. For
                // example, a J row at position 5 whose link is the small_id of position 8 sets i
                // to 7, and the next pass reads position 8.
                setJumpedIndex( ref i, saveManager, tmpData, _arrayDatas );
            }
            
            // 因為畫面中的資料都是在之前跳出去創建完成的
            if (resultData != null) {
                // A field the saved row leaves empty inherits the last value set earlier on the
                // path. A field the row sets itself keeps its own value.
                if (string.IsNullOrEmpty(resultData.bgm) && !string.IsNullOrEmpty(recordBgm))
                    resultData.bgm = string.Copy(recordBgm);
                
                if (string.IsNullOrEmpty(resultData.cam) && !string.IsNullOrEmpty(recordCam))
                    resultData.cam = string.Copy(recordCam);
                // Forces duration=0 and delay=0 into the camera setting, whether inherited or the
                // row's own.
                resultData.cam = overrideCamParam(resultData.cam);
                
                if (string.IsNullOrEmpty(resultData.translate) && !string.IsNullOrEmpty(recordTranslate))
                    resultData.translate = string.Copy(recordTranslate);
                // Each value in the opacity list gets the same duration=0 and delay=0 rewrite.
                resultData.translate = overrideTranslateParam(resultData.translate);
                
                if (string.IsNullOrEmpty(resultData.shader) && !string.IsNullOrEmpty(recordShader))
                    resultData.shader = string.Copy(recordShader);
                
                if (string.IsNullOrEmpty(resultData.dof) && !string.IsNullOrEmpty(recordDof))
                    resultData.dof = string.Copy(recordDof);
                
                // Per slot: with nothing recorded, the slot is cleared even if the row holds an
                // empty entry there; with a record and no entry, a copy of the record is put in;
                // an existing entry is kept. A recorded sprite that is neither empty nor none
                // removes that slot's opacity entry, named by layer and slot, such as bg0 or bg1.
                for (int i = 0, iMax = resultData.bg.Length; i < iMax; i++) {
                    if (recordBG[i] == null)
                        resultData.bg[i] = null;
                    else if (resultData.bg[i] == null)
                        resultData.bg[i] = SceneData.SpriteData.Copy(recordBG[i]);

                    // 有資料代表不能在使用透明度
                    if (recordBG[i] != null && !recordBG[i].IsNullOrEmpty() && !recordBG[i].isNone())
                        resultData.translate = removeTranslateAtColumnName( resultData.translate, "bg" + i ); // 有圖片 要把sprite清空
                }
                
                // Same slot rules for the seven image layers. Opacity entries are named img0 to
                // img6.
                for (int i = 0, iMax = resultData.img.Length; i < iMax; i++) {
                    if (recordIMG[i] == null)
                        resultData.img[i] = null;
                    else if (resultData.img[i] == null)
                        resultData.img[i] = SceneData.SpriteData.Copy(recordIMG[i]);
                    
                    // 有資料代表不能在使用透明度
                    if (recordIMG[i] != null && !recordIMG[i].IsNullOrEmpty() && !recordIMG[i].isNone())
                        resultData.translate = removeTranslateAtColumnName( resultData.translate, "img" + i ); // 有圖片 要把sprite清空
                }
                
                for (int i = 0, iMax = resultData.ef_cg.Length; i < iMax; i++) {
                    if (recordEF_CG[i] == null)
                        resultData.ef_cg[i] = null;
                    else if (resultData.ef_cg[i] == null)
                        resultData.ef_cg[i] = SceneData.SpriteData.Copy(recordEF_CG[i]);
                    
                    // 有資料代表不能在使用透明度
                    if (recordEF_CG[i] != null && !recordEF_CG[i].IsNullOrEmpty() && !recordEF_CG[i].isNone())
                        resultData.translate = removeTranslateAtColumnName( resultData.translate, "ef_cg" + i ); // 有圖片 要把sprite清空
                }
                
                for (int i = 0, iMax = resultData.ef_bg.Length; i < iMax; i++) {
                    if (recordEF_BG[i] == null)
                        resultData.ef_bg[i] = null;
                    else if (resultData.ef_bg[i] == null)
                        resultData.ef_bg[i] = SceneData.SpriteData.Copy(recordEF_BG[i]);
                    
                    // 有資料代表不能在使用透明度
                    if (recordEF_BG[i] != null && !recordEF_BG[i].IsNullOrEmpty() && !recordEF_BG[i].isNone())
                        resultData.translate = removeTranslateAtColumnName( resultData.translate, "ef_bg" + i ); // 有圖片 要把sprite清空
                }
                
                for (int i = 0, iMax = resultData.heroine.Length; i < iMax; i++) {
                    if (recordHeroin[i] == null)
                        resultData.heroine[i] = null;
                    else if (resultData.heroine[i] == null)
                        resultData.heroine[i] = SceneData.SpriteData.Copy(recordHeroin[i]);
                    
                    // 有資料代表不能在使用透明度
                    if (recordHeroin[i] != null && !recordHeroin[i].IsNullOrEmpty() && !recordHeroin[i].isNone())
                        resultData.translate = removeTranslateAtColumnName( resultData.translate, "heroine" ); // 有圖片 要把sprite清空
                }
                
                for (int i = 0, iMax = resultData.ef_f.Length; i < iMax; i++) {
                    if (recordEF_F[i] == null)
                        resultData.ef_f[i] = null;
                    else if (resultData.ef_f[i] == null)
                        resultData.ef_f[i] = SceneData.SpriteData.Copy(recordEF_F[i]);
                    
                    // 有資料代表不能在使用透明度
                    if (recordEF_F[i] != null && !recordEF_F[i].IsNullOrEmpty() && !recordEF_F[i].isNone())
                        resultData.translate = removeTranslateAtColumnName( resultData.translate, "ef_f" + i ); // 有圖片 要把sprite清空
                }
            }
        }

        /// <summary>
        /// Moves arIndex by the row's page code. J follows the row's link. S, SD, SR and OS follow
        /// the link of the choice saved for the row's action_id, and leave arIndex alone when none
        /// was saved. D, N and any other code leave it unchanged.
        /// </summary>
        public static void setJumpedIndex( ref int arIndex, csStorySaveManager saveManager, SceneData data, List< SceneData > arrayDatas ) {
            switch( data.page ) {
            case "J":
                string link = data.link ;
                arIndex = getJumpedIndex( arIndex , link, arrayDatas );
                break;
            case "D":
            case "N":
                break;
            case "S":
            case "SD":
            case "SR":
            case "OS":
                // 依照存檔中記錄的舊選擇跳轉
                string oldLink = saveManager.getOldSelectedLink( data.action_id );
                
                if ( !string.IsNullOrEmpty( oldLink ) ) {
                    arIndex = getJumpedIndex( arIndex , oldLink, arrayDatas );
                }
                break;
            }
        }

        /// <summary>
        /// Returns the position just before the first row after arIndex whose small_id equals link,
        /// so a caller that then increments lands on that row. For example, arIndex 3 with a match
        /// at 6 checks 4 and 5 and returns 5. If the next row already matches, arIndex comes back
        /// unchanged. With no match, the result is Count - 1, which ends a caller's loop. Earlier
        /// rows are never searched.
        /// </summary>
        private static int getJumpedIndex( int arIndex, string link, List< SceneData > arrayDatas ) {
            int nextIndex = arIndex + 1;
            if ( nextIndex >= arrayDatas.Count ) {
                return arIndex;
            }
            SceneData data = arrayDatas[nextIndex];
            while( !data.small_id.Equals( link ) ) {
                arIndex ++;
                nextIndex = arIndex + 1;
                
                if ( nextIndex >= arrayDatas.Count ) {
                    break;
                }
                
                data = arrayDatas[nextIndex];
            }
            
            return arIndex;
        }

        /// <summary>
        /// 拼湊目前畫面物件的 Unity.Object 名稱 用於追蹤 目前指向的 3D 資訊
        /// </summary>
        /// <returns>The image object name.</returns>
        public string CurrentImgObjName() {
            // _uImgNo values 1 to 7 map to IMG_1 to IMG_7. Any other value, including 0, gives
            // null.
            string UIObjName = null;
            switch( _uImgNo ) {
                case 1: UIObjName = "IMG_1"; break;
                case 2: UIObjName = "IMG_2"; break;
                case 3: UIObjName = "IMG_3"; break;
                case 4: UIObjName = "IMG_4"; break;
                case 5: UIObjName = "IMG_5"; break;
                case 6: UIObjName = "IMG_6"; break;
                case 7: UIObjName = "IMG_7"; break;
            }

            return UIObjName;
        }

        /// <summary> 計算 目前運行的 UI 可以計算的 3D 人物 數量 </summary>
        /// <returns>The int | 數量</returns>
        public byte CurrentShowImgCount() {
            // Counts only image slots that hold a sprite which is neither empty nor none. Null
            // slots are skipped.
            byte checkCount = 0;

            foreach( SceneData.SpriteData data in _img )
                if( null != data && !data.IsNullOrEmpty() && !data.isNone() )
                    checkCount += 1;

            return checkCount;
        }
        
        /// <summary>
        /// 檢查是否為推敲 並且回傳推敲的結果  成功, 中立, 或是 失敗
        /// </summary>
        /// <returns>The result.</returns>
        public DoubtResult CheckDoubt() {
            // Failed is returned for every page that is neither DOUBT nor NEUTRAL_DOUBT, including
            // pages that are not doubt steps at all. Callers must check the page type themselves
            // when that difference matters.
            DoubtResult doubtResult = DoubtResult.Failed;
            if (Page == PageType.DOUBT)
            {
                doubtResult = DoubtResult.Success;
            }
            else if (Page == PageType.NEUTRAL_DOUBT)
            {
                doubtResult = DoubtResult.Neutral;
            
            }
            return doubtResult;
        }

        // 後面兩個根名子轉過一次不能轉兩次
        public void replaceUserNameContent( string firstName, string lastName ) {
            // USERNAME1 takes the last name and USERNAME2 the first name.
            _content = _content.Replace( "USERNAME1", lastName );      // Last name
            _content = _content.Replace( "USERNAME2", firstName );     // First name
        }

        // 後面兩個根名子轉過一次不能轉兩次
        public void replaceUserNameScenario( string firstName, string lastName ) {
            replaceUserNameContent(firstName, lastName);
            // Also rewrites the content of every stored row in place, so rows reached later
            // already carry the names.
            foreach (SceneData resData in _arrayDatas) {
                resData.content = resData.content.Replace( "USERNAME1", lastName );
                resData.content = resData.content.Replace( "USERNAME2", firstName );
            }
        }

        /// <summary>
        /// strSubCode 的功能
        /// 處理掉單純的字色碼刪除剩餘字串
        /// </summary>
        private string strSubColorCode() {
            // Null or empty content gives an empty string rather than null.
            if (string.IsNullOrEmpty(Content))
                return string.Empty;
            
            string result = Content;
            // The patterns match bracketed uppercase hex colour tags such as [FF0000] and the
            // closing [-] tag. Lowercase hex such as [ff0000] does not match the first pattern.
            result = csAssistFunc.strSubRegex(result, "\\[[0-9A-F]+\\]");
            result = csAssistFunc.strSubRegex(result, "\\[-\\]");
            
            return result;
        }
        
        /// <summary>
        /// 處理掉 (字色碼, 預播控制碼, 強制換行控制碼) 刪除剩餘字串
        /// </summary>
        private string strSubCode() {
            if (string.IsNullOrEmpty(Content))
                return string.Empty;
            
            string result = strSubColorCode();
            // Runs on the output of the colour pass. The pattern matches an @, one f or colon,
            // digits and an @, for example @f12@ or @:3@.
            result = csAssistFunc.strSubRegex(result, "@[f:][0-9]+@");
            result = strSubDoubtHintCode( result );
            
            return result;
        }
        
        private string strSubDoubtHintCode(string text) {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            // Removes the exact marker @d:@ wherever it appears.
            text = text.Replace("@d:@", string.Empty);             
            return text;
        }
        
        /// <summary>
        /// 檢查綠色氣泡的字數是否可以執行
        /// </summary>
        public bool checkMinStrCnt() {
            // True while the counted content length is 9 or less. A count of 10 or more gives
            // false.
            return _cntEnableContnetLength < 10;
        }

        /// <summary>
        /// 取得圖片的 CV編號 類別
        /// </summary>
        /// <param name="imgIndex">Image index.</param>
        public int getImgUCharNo(int imgIndex) {
            // imgIndex must be a valid index into Img. getImgDic returns null for no sprite, an
            // empty imgKey or an entry lacking u_char_no, and all three give 0. Once resDic is
            // non-null, the second check always passes.
            Dictionary<string, string> resDic = getImgDic(Img[imgIndex]);
            if (resDic == null)
                return 0;
            
            if (resDic != null && resDic.ContainsKey("u_char_no")) {
                int result = csAssistFunc.ToInt(resDic["u_char_no"]);
                return result;
            }
            return 0;
        }

        /// <summary>
        /// 取得圖片CSV的字典檔
        /// </summary>
        /// <returns>The image dic.</returns>
        /// <param name="data">SpriteData.</param>
        private Dictionary< string, string > getImgDic( SceneData.SpriteData data ) {
            if( data == null )
                return null;

            if ( string.IsNullOrEmpty( data.imgKey ) )
                return null;

            // Looks up the sprite's imgKey in the shared image table. An entry without u_char_no
            // is treated as not found, so callers can rely on that key being present.
            Dictionary< string, string > resDic =
                    C.GM().StrMgr.Imgs.getDic( data.imgKey );

            if ( resDic != null && resDic.ContainsKey( "u_char_no" ) )
                return resDic;
            
            return null;
        }

        /// <summary>
        /// 取得下一筆 RowData
        /// </summary>
        /// <returns>The next row.</returns>
        public RowData getNextRow() {
            // Unlike getDirectCurrentRow, this clones through the RowData(RowData) constructor,
            // then loads the clone's fields from the scene row at its cursor.
            RowData clonDataRow = new RowData(this);
            clonDataRow.setCurrentDataFromSceneData();

            return clonDataRow;
        }

        /// <summary>
        /// 取得heroine的CV ID
        /// </summary>
        /// <returns>The image done character no herello.</returns>
        public int getImgUCharNoHero() {
            // Same lookup as getImgUCharNo, but for the single heroine sprite, with 0 when there
            // is no sprite, key or u_char_no.
            Dictionary<string, string> resDic = 
                            getImgDic(_heroine);
            if (resDic == null)
                return 0;
            
            if (resDic != null && resDic.ContainsKey("u_char_no")) {
                int result = csAssistFunc.ToInt(resDic["u_char_no"]);
                return result;
            }
            return 0;
        }

        /// <summary>對話人物圖層</summary>
        /// <returns>The current sprite data.</returns>
        public SceneData.SpriteData GetCurrentSpriteData() {
            SceneData.SpriteData current = null;
            // Returns the image slot picked by UImgNoToIndex only when IsUImgNoIsIndex holds.
            // Otherwise it returns null, so callers must handle a speaker with no image slot.
            if (IsUImgNoIsIndex)
                current = Img[UImgNoToIndex];

            return current;
        }

        public HashSet< string > GetAnimations() {
            if( null != _arrayDatas && 0 < _arrayDatas.Count ) {
                // Gathers the distinct non-empty animation names of all rows. It returns null, not
                // an empty set, when there are no rows or no row has an animation.
                List< SceneData > animatedList = _arrayDatas.FindAll( x => ! string.IsNullOrEmpty( x.animation ) );
                if( 0 < animatedList.Count ) {
                    HashSet< string > animatedValues = new HashSet< string >();
                    foreach( SceneData item in animatedList ) {
                        animatedValues.Add( item.animation );
                    }

                    return animatedValues;
                }
            }

            return null;
        }

        /// <summary>獲取關於圖片的私有在劇本中出現的語句 (私有的UI 識別為劇情 區分)</summary>
        /// <returns>The scene datas using the image.</returns>
        public List<SceneData> GetPrivySceneDatas( string key ) {
            // A null key gives null, while a key with no matches gives an empty list.
            if (key == null)
                return null;
            
            List< SceneData > resultDatas = new List< SceneData >();
            foreach (SceneData resData in _arrayDatas) {
                // Remembers the list size so the layer loop can stop once this row has been added,
                // which keeps each row in the result at most once.
                int resultCount = resultDatas.Count;

                // 查詢物件的所有圖層
                List< SceneData.SpriteData[] > curList = new List< SceneData.SpriteData[] >();
                curList.Add(resData.bg);
                curList.Add(resData.img);
                curList.Add(resData.ef_cg);
                curList.Add(resData.ef_bg);
                curList.Add(resData.heroine);
                curList.Add(resData.ef_f);

                foreach (SceneData.SpriteData[] spriteDatas in curList) {
                    foreach (SceneData.SpriteData resSpData in spriteDatas) {
                        if (resSpData == null)
                            continue;
                        
                        // A sprite matches on its full name, its mouth full name, or its front or
                        // rear file name. Both branches add the row the same way and leave the
                        // sprite loop.
                        if ( ( resSpData.Fullname != null                   && key.Equals( resSpData.Fullname ) ) ||
                             ( resSpData.FullnameMouse != null              && key.Equals( resSpData.FullnameMouse ) ) ) {
                            resultDatas.Add( resData );
                            break;
                        } else if ( ( resSpData.frontImgFilename != null        && key.Equals( resSpData.frontImgFilename ) ) ||
                                    ( resSpData.rearImgFilename != null         && key.Equals( resSpData.rearImgFilename ) ) ) {
                            resultDatas.Add( resData );
                            break;
                        }
                    }

                    if (resultCount != resultDatas.Count)
                        break;
                }
            }

            return resultDatas;                       
        }

        /// <summary>
        /// 將 SpriteData 加入 List< SceneData.SpriteData > 
        /// </summary>
        /// <param name="list">List.</param>
        /// <param name="datas">Datas.</param>
        private void addSpriteDataToList( List< SceneData.SpriteData > list, SceneData.SpriteData[] datas ) {
            // Skips a null array and null entries, so the list only receives SpriteData objects.
            if ( !object.ReferenceEquals( datas, null ) ) {
                foreach ( SceneData.SpriteData item in datas ) {
                    if ( !object.ReferenceEquals( item, null ) ) {
                        list.Add( item );
                    }
                }
            }
        }

        /// <summary>
        /// 設定 資源 提供 大量 替換 list
        /// </summary>
        /// <param name="list">List.</param>
        public void setNextRowResources( List< SceneData.SpriteData > list ) {
            // The list belongs to the caller and is emptied first. It then gets this row's own
            // layers and, when the cursor points at a non-null scene row, that row's layers too.
            // The same object can appear twice.
            list.Clear();

            // 目前劇情資源
            addSpriteDataToList( list, _bg );
            addSpriteDataToList( list, _img );
            addSpriteDataToList( list, _efBg );
            addSpriteDataToList( list, _efCg );
            addSpriteDataToList( list, _efFront );

            // Wraps the single heroine sprite in a one-element array so the same null-skipping
            // helper can add it.
            SceneData.SpriteData[] dataList = new SceneData.SpriteData[1] { _heroine };
            addSpriteDataToList( list, dataList );

            // 檢查可運行
            if ( object.ReferenceEquals( _arrayDatas, null ) || _arrayDatas.Count == 0 )
                return;

            if ( _arrayDatas.Count <= _currentIndex )
                return;
            
            int tmpCurrent = _currentIndex;
            
            if ( object.ReferenceEquals( _arrayDatas[ tmpCurrent ], null ) )
                return;

            // 目前劇情資源
            addSpriteDataToList( list, _arrayDatas[ tmpCurrent ].bg );
            addSpriteDataToList( list, _arrayDatas[ tmpCurrent ].img );
            addSpriteDataToList( list, _arrayDatas[ tmpCurrent ].ef_bg );
            addSpriteDataToList( list, _arrayDatas[ tmpCurrent ].ef_cg );
            addSpriteDataToList( list, _arrayDatas[ tmpCurrent ].ef_f );
            addSpriteDataToList( list, _arrayDatas[ tmpCurrent ].heroine );
        }

        /// <summary>修正速度參數 - 對應需要將速度趨緩的 CUTIN 鏡頭校正</summary>
        /// <returns>The cam param.</returns>
        /// <param name="str">String.</param>
        private string overrideCamParam( string str ) {
            // Forces duration=0, then delay=0, into a string shaped like name(key=value,...).
            // Without a parenthesis, the setting is appended in new ones. With a parenthesis but
            // no key, it is inserted before the last character, which must be ')'. With the key,
            // its value is replaced up to the next comma, or to the end with ')' added. Null or
            // empty input is returned unchanged.
            if (!string.IsNullOrEmpty(str)) {
                int idx = str.IndexOf("(");
                if (idx < 0) {
                    str += "(duration=0)";
                } else {
                    idx = str.IndexOf("duration=");
                    if (idx < 0) {
                        str = str.Substring(0, str.Length - 1) + ",duration=0)";
                    } else {
                        string strLeft = str.Substring(0, idx);
                        string strRight = str.Substring(idx, str.Length - idx);
                        
                        int idxRight = strRight.IndexOf(",");
                        if (idxRight < 0) {
                            str = strLeft + "duration=0)";
                        } else {
                            str = strLeft + "duration=0" + strRight.Substring(idxRight, strRight.Length - idxRight);
                        }
                    }
                }
            }
            
            // For example, zoom becomes zoom(duration=0) and then zoom(duration=0,delay=0), and
            // zoom(duration=2,x=1) becomes zoom(duration=0,x=1) and then
            // zoom(duration=0,x=1,delay=0).
            if (!string.IsNullOrEmpty(str)) {
                int idx = str.IndexOf("(");
                if (idx < 0) {
                    str += "(delay=0)";
                } else {
                    idx = str.IndexOf("delay=");
                    if (idx < 0) {
                        str = str.Substring(0, str.Length - 1) + ",delay=0)";
                    } else {
                        string strLeft = str.Substring(0, idx);
                        string strRight = str.Substring(idx, str.Length - idx);
                        
                        int idxRight = strRight.IndexOf(",");
                        if (idxRight < 0) {
                            str = strLeft + "delay=0)";
                        } else {
                            str = strLeft + "delay=0" + strRight.Substring(idxRight, strRight.Length - idxRight);
                        }
                    }
                }
            }
            
            return str;
        }
        
        /// <summary>修正圖片透明度 - 對應顯示圖片動畫淡出</summary>
        /// <returns>The translate param.</returns>
        /// <param name="str">String.</param>
        private string overrideTranslateParam( string str ) {
            if ( string.IsNullOrEmpty( str ) )
                return str;
            
            // Splits name:value pairs on colons and rewrites each value at an odd position with
            // overrideCamParam. For example, img0:fade:bg1:fade(delay=2) becomes
            // img0:fade(duration=0,delay=0):bg1:fade(delay=0,duration=0).
            string[] arrayColumns = str.Split(':');
            
            for (int i = 1; i < arrayColumns.Length; i = i + 2) {
                arrayColumns[i] = overrideCamParam(arrayColumns[i]);
            }
            
            // Rejoins the parts with colons and then drops the trailing one.
            bool isNullString = false;
            str = string.Empty;
            foreach (string item in arrayColumns) {
                str = str + item + ":";
                isNullString = true;
            }
            if (isNullString) {
                str = str.Substring(0, str.Length - 1);
            }
            
            return str;
        }
        
        /// <summary>
        /// 刪除 trans 中特定 columnName 
        /// </summary>
        /// <returns>刪除特定Column半透明顯示的設定</returns>
        /// <param name="trans">Trans.</param>
        /// <param name="columnName">Column name.</param>
        private string removeTranslateAtColumnName( string trans, string columnName ) {
            if ( !string.IsNullOrEmpty( trans ) ) {
                // Reads even positions as column names and the next position as their value. It
                // drops the pair whose name equals columnName and any pair with an empty name. For
                // example, removing bg0 from bg0:fade:img1:fade gives img1:fade, and removing the
                // only pair gives an empty string. The string must hold whole name:value pairs.
                string[] arrayColumns = trans.Split(':');
                trans = string.Empty;
                bool isNullString = false;
                for (int i = 0; i < arrayColumns.Length; i = i + 2) {
                    if ( arrayColumns[i].Equals( columnName ) ) {
                        continue;
                    }
                    if ( !string.IsNullOrEmpty(arrayColumns[i])) {
                        trans += arrayColumns[i];
                        trans += ":";
                        trans += arrayColumns[i + 1];
                        trans += ":";
                        isNullString = true;
                    }
                }

                if (isNullString) {
                    trans = trans.Substring(0, trans.Length - 1);
                }
            }

            return trans;
        }

    }

    // 故事枚舉
    #region 故事列舉
    public enum ViewType
    {
        Normal,
        SplitTwo,
        SplitThree,
        SplitFour
    }
    
    public enum PLAY_PHASE
    {
        /// <summary>
        /// Implicit values run from 0 to 8 in declaration order, so a phase inserted in the middle
        /// renumbers every later one.
        /// </summary>
        NONE = 0x0,
        LOAD_RES,
        LOAD_RES_WAIT,
        RELEASE_RES,
        RELEASE_RES_WAIT,
        STEP_01_PLAY_01,
        STEP_02_WAIT_CAM,
        STEP_03_PLAY_02,
        STEP_04_END,
    }
    
    public enum FrameType {
        /// <summary>
        /// Implicit members take the previous value plus one. NORMAL to NARRATION therefore run
        /// from 0 to 10, and inserting a member renumbers the rest of its group.
        /// </summary>
        NORMAL = 0x0,			//	通常文
        TWIN01,					//	左頭    [ 二人會話 裸體 鏡框 ]
        TWIN02,					//	右頭    [ 二人會話 裸體 鏡框 ]
        NOTARGET_TWIN01_ICON,	//    通常文 無對象(左    [ 二人會話 帶 鏡框 ]
        NOTARGET_TWIN02_ICON,	//    通常文 無對象(右    [ 二人會話 帶 鏡框 ]
        NOTARGET_ICON,			//	無對象
        NOTARGET,				//	無對象 裸體 鏡框
        MIND1,					//	心象
        MIND2,					//	心象(右
        SURPRISE,				//    驚
        NARRATION,				//	旁白
        
        //       透明度類型     //
        OPACITY_NORMAL = 0x0B,  //	透明度通常文
        OPACITY_BIG,			//	透明度 無對手
        OPACITY_TWIN01,			//	透明度左
        OPACITY_TWIN02,			//	透明度右
        OPACITY_NOTARGET_TWIN01_ICON,// 透明度無對象左
        OPACITY_NOTARGET_TWIN02_ICON,// 透明度無對象右
        OPACITY_NOTARGET_ICON,	//	透明度通常文 無對象
        OPACITY_BIG_NOTARGET_ICON,//	透明度 無對手
        OPACITY_NOTARGET,		//	透明度通常文
        OPACITY_BIG_NOTARGET,	//	透明度 無對手
        OPACITY_MIND1,			//	透明度心象
        OPACITY_MIND2,			//	透明度心象右
        OPACITY_SURPRISE,		//    透明度驚
        OPACITY_PHONE,			// 	透明度電話
        OPACITY_LONG_ARROW_UP,
        OPACITY_LONG_ARROW_DOWN,
        OPACITY_PHONE_ICON,
        OPACITY_IMITATIVE,
        
        //     舊陣風框       //
        OLD_STYLE = 0x1E,		//	無對象
        OLD_STYLE_CENTER,		//	無對象
        OLD_STYLE_CENTER_LEFT,	//	無對象
        
        //     再舊陣風框     //
        MIND3 = 0x23,			//	無對象
        MIND4,
        
        //       電話框       //
        PHONE,
        PHONE_ICON,
        
        //       心聲框       //
        MIND5,
        OPACITY_MIND5,
        
        //       措辭框       //
        MIND6,
        OPACITY_MIND6,
        
        //     主角旁白框     //
        H_NORMAL = 0x33,		//	主角通常文
        ONLYLABEL,
        H_ONLYLABEL,			//	主角標籤
        H_ONLYLABEL_CENTER,		//	主角標籤人物圖所在的中心位置
        H_ONLYLABEL_CENTER_LEFT,//	主角標籤人物圖中心的左邊
        H_ONLYLABEL_CENTER_CENTER_LEFT,// 主角標籤人物圖
        
        //    系統:推敲框     //
        TUTO_DETECT = 0x65
    }
    
    public enum ControllType
    {
        /// <summary>
        /// Values are explicit and grouped. Auto-advancing waits sit below 60: 5 to 11 for image
        /// slots 1 to 7, then 20s, 30s, 40s and 50s for the other layers. Message actions use 70 to
        /// 74, and plain waits run from 80 up in steps of ten per layer. A new member needs its own
        /// number.
        /// </summary>
        NORMAL = 0,
        
        // 等待時間自動進行
        AUTOPLAY = 1,
        
        // 自動進行時覆蓋畫面 禁止(或不理會) 觸控反應
        AUTOPLAY_DISABLE_TOUCH = 2,
        
        // 使用鏡頭轉換
        WAIT_CAM = 3,
        
        // 等待鏡頭轉換完成後 再自動進行
        WAIT_CAM_AUTOPLAY = 4,
        
        // 等待圖片動畫完成後 再自動進行
        WAIT_IMG1_AUTOPLAY = 5,
        WAIT_IMG2_AUTOPLAY = 6,
        WAIT_IMG3_AUTOPLAY = 7,
        WAIT_IMG4_AUTOPLAY = 8,
        WAIT_IMG5_AUTOPLAY = 9,
        WAIT_IMG6_AUTOPLAY = 10,
        WAIT_IMG7_AUTOPLAY = 11,
        
        // 等待光素材動畫完成後 再自動進行
        WAIT_EF_BG1_AUTOPLAY = 20,
        WAIT_EF_BG2_AUTOPLAY = 21,
        
        // 等待校録動畫完成後 再自動進行
        WAIT_BG1_AUTOPLAY = 30,
        WAIT_BG2_AUTOPLAY = 31,
        
        // 等待光素材CGF動畫完成後 再自動進行
        WAIT_EF_CG1_AUTOPLAY = 40,
        WAIT_EF_CG2_AUTOPLAY = 41,
        WAIT_EF_CG3_AUTOPLAY = 42,
        WAIT_EF_CG4_AUTOPLAY = 43,
        
        // 等待光素材CGF動畫完成後 再自動進行
        WAIT_EF_F1_AUTOPLAY = 50,
        WAIT_EF_F2_AUTOPLAY = 51,
        WAIT_EF_F3_AUTOPLAY = 52,
        
        // 將目前Row的資料設定到物件上
        SET_DATA = 60,
        
        // 會話結束這句話 用不需要等待
        ADD_MESSAGE = 70,
        
        // 開始顯示跳往結局 意味著劇情即將結束
        ADD_SKIP_MESSAGE_START = 71,
        
        // 開始顯示跳往結局 意味著劇情即將結束
        ADD_SKIP_MESSAGE_END = 72,
        
        DELETE_PREV_MESSAGE = 73,
        
        // 表示處理推敲失敗的文字
        ADD_MESSAGE_DOUBT_FAIL = 74,
        
        // 等待光素材CGF動畫完成後 再自動進行
        WAIT_EF_F1 = 80,
        WAIT_EF_F2 = 81,
        WAIT_EF_F3 = 82, //  光素材CGF動畫前景
        
        // 等待光素材CGF動畫完成後 再自動進行
        WAIT_EF_CG1 = 90,
        WAIT_EF_CG2 = 91,
        WAIT_EF_CG3 = 92,
        WAIT_EF_CG4 = 93,
        
        // 等待圖片動畫完成後 再自動進行
        WAIT_IMG1 = 100,
        WAIT_IMG2 = 101,
        WAIT_IMG3 = 102,
        WAIT_IMG4 = 103,
        WAIT_IMG5 = 104,
        WAIT_IMG6 = 105,
        WAIT_IMG7 = 106,
        
        // 等待光素材動畫完成後 再自動進行
        WAIT_EF_BG1 = 110,
        WAIT_EF_BG2 = 111,
        
        // 等待校録動畫完成後 再自動進行
        WAIT_BG1 = 120,
        WAIT_BG2 = 121,
        
        // 等待選項按鈕出現 標記為後續有選項UI 出現
        WAIT_BTN1 = 130,
        
        /// <summary>
        /// 204 is the value of WAIT_CAM_AUTOPLAY (4) plus 200.
        /// </summary>
        WAIT_CAM_AUTOPLAY_NODELAY = 204,
        
    }
    
    public enum PageType { // 保存 長度小於7，不然會有例外狀況  SplitName 會無法保存
        /// <summary>
        /// Implicit values run from NONE at 0 to SECRET_END at 17 in declaration order.
        /// </summary>
        NONE = 0x0,						//	無
        SELECT			,               //	選択肢の指示
        SELECT_DOUBT	,               //	選択肢の指示 推敲
        SELECT_ROUTE	,               //	選択肢の指示 ルート進入
        SPECIAL_SELECT	,               //	選択肢の指示 特殊(二択 Achieve 背後有紀錄)
        OLD_SELECT		,               //	選択肢の指示 未使用 的可能
        DOUBT_GROUP_RESULT,				//	推敲結果
        LINK_JUMP		,               //	ジャンプ先踏査工程    
        DOUBT			,               //	推測分岐
        NEUTRAL_DOUBT	,               //  推测分支 中立選項
        VIBE			,               //	振動演出
        QUIT			,               //	終了の指示
        PLAY			,               //	文書
        PART_SELECT  	,               //	Part End CS BTN
        LAST_SELECT		,               //	Part End CS BTN
        RETURN_TEXT		,               //  倒返劇情回復到 Doubt 的位子
        SECRET_START	,		        //  打開秘密劇情 - 令通關後 Story 界面可演出選項
        SECRET_END		,              // 顯示劇情

    }
    
    public enum PlayType {
        /// <summary>
        /// Here SELECT is 0, while in PageType SELECT is 1, so the two enums cannot be converted by
        /// their numbers.
        /// </summary>
        SELECT,			//	選択肢の指示
    	SELECT_DOUBT,	//	選択肢の指示 推敲
    	SELECT_ROUTE,	//	選択肢の指示 ルート進入
        SPECIAL_SELECT, //  選択肢の指示 特殊(二択 Achieve 背後有紀錄)
    	DOUBT_GROUP_RESULT,	//	推敲結果
    	PART_SELECT,    //	Part End CS BTN
    	LAST_SELECT,    //	Part End CS BTN
    	DOUBT,			//	推測分岐
        NEUTRAL_DOUBT,  //  中立推測分岐
    	TEMPDOUBT,
        TEMPNEUTRAL,
        FINISH,			//	終了の指示
    	MOVE,			//	ジャンプ先踏査工程
    	PLAY,			//	文書
        NONE
    };
    
    public enum DoubtResult
    {
        Success,
        Neutral,
        Failed // 不等於這兩個為失敗
    };
    #endregion
}
