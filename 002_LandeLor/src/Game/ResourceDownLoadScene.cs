/*
 * Downloads the asset bundles that DataCacheControler reports as needed, in blocks limited by
 * extract size, with a confirm popup and a progress GUI. The Awake state creates the GUI and steps
 * AsyncInit until the popup is shown. In the update state, phase 0 waits for a popup button, phase
 * 1 steps AsyncToDownLoad, which builds the block list, and phase 2 requests one block at a time
 * whenever no request is in flight. Leave restores the frame rate and sleep timeout and releases
 * the requests before popping the scene.
 */
using System.Collections;
using System.Collections.Generic;
using LanbeTix;
using LanbeTix.Gfx;

namespace LandeLor.Game
{
  public class ResourceDownLoadScene : LocalSceneBase
  {
    private clQGuiPopWin02 m_pop_2;
    private clQGuiDataDownload m_gui;
    private IEnumerator m_async_func;

    private List<string> need_to_dl_names;
    /// <summary>
    /// Set to null by Release, which is why phase 2 checks it before use.
    /// </summary>
    private AssetBundleRequests reqs = new AssetBundleRequests(150);
    private List<AssetBundleRequest> bundle_list;

    /// <summary>
    /// Blocks of bundle names built by MakeList; m_idx is the next block to request.
    /// </summary>
    private List<List<string>> dl_block_list = new List<List<string>>();

    private int m_idx;

    /// <summary>
    /// 0 waits for the popup choice, 1 builds the list, 2 downloads the blocks.
    /// </summary>
    private int m_phase;

    public ResourceDownLoadScene(LocalSceneList parent) : base(parent)
    {
    }

    public override void DoAwake()
    {
      this.m_gui = new clQGuiDataDownload(1, LanbeTix.Gfx.PostRenderManager.emGuiLayer.DEFAULT);
      this.m_gui.Load();

      this.m_pop_2 = LanbeTix.Singleton<BelratorGlobal>.Instance.PopWin2;

      this.m_async_func = this.AsyncInit();
    }

    public override bool IsReady()
    {
      if (!this.m_gui.IsReady()) {
        return false;
      }

      return true;
    }

    public override void DoUpdate()
    {
      switch(this.SceneState) {
        case LocalSceneBase.STATE.eState_Awake:
        // On the first frame m_async_func is still null, so DoAwake runs and creates AsyncInit.
        // Later frames step it and switch to the update state when it ends.
        if (this.m_async_func != null) {
          if (!this.m_async_func.MoveNext()) {
            this.m_async_func = null;
            this.SceneState = STATE.eState_Update;
          }
        } else {
          this.DoAwake();
        }
        break;

        case LocalSceneBase.STATE.eState_Update:
        //-------------------
        switch(this.m_phase) {
          case 0:
          //-------------------
          if (this.m_pop_2.GetTouchButton() == 0) {
            this.m_pop_2.Out();
            this.m_phase++;

            this.Fps = 300;
          }

          if (this.m_pop_2.GetTouchButton() == 1) {
            this.m_pop_2.Out();
            this.Leave();
          }
          break;

          case 1:
          //-------------------
          if (this.m_async_func != null) {
            if (!this.m_async_func.MoveNext()) {
              this.m_async_func = null;
              this.m_phase++;
            }
          } else {
            // AsyncToDownLoad is created on the first frame of phase 1 and stepped from the next
            // frame on.
            this.m_async_func = this.AsyncToDownLoad();
          }
          break;

          case 2:
          //-------------------
          if (this.m_gui.IsPushCancel()) {
            this.reqs.TryCancel();
            this.Leave();
          }

          // After a cancel, Leave has already set reqs to null, so this check keeps a new block
          // from being requested in the same frame.
          if (this.reqs != null && !this.reqs.IsTrying()) {
            System.GC.Collect();
            UnityEngine.Resources.UnloadUnusedAssets();
            // Leave runs only once every block has been requested and the last one is no longer in
            // flight.
            if (this.m_idx < this.dl_block_list.Count) {
              this.bundle_list = this.reqs.Request(this.dl_block_list[this.m_idx], null, true);
              LanbeTix.SingletonMonoBehaviour<AssetBundleProgress>.Instance.Add(this.bundle_list);
              LanbeTix.SingletonMonoBehaviour<AssetBundleProgress>.Instance.Swap();
              this.m_idx++;
            } else {
              this.Leave();
            }
          }
          int per = LanbeTix.SingletonMonoBehaviour<AssetBundleProgress>.Instance.Per;
          this.m_gui.SetProgressText(per.ToString() + "%");
          this.m_gui.SetProgressBar(per, 0);
          // Shows m_idx, the number of blocks already requested, out of the total; for example, 2
          // of 5 while the second block downloads.
          this.m_gui.SetText00(TextReplace2Nums(LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("T_Title", "Data_Loading_02"), this.m_idx, this.dl_block_list.Count));
          break;
        }
        break;
      }
    }

    public override void Sleep()
    {

    }

    public override void Resume()
    {

    }

    public override void Leave()
    {
      this.Fps = DefaultFps;

      // Pairs with SleepTimeoutOff in AsyncToDownLoad.
      GameManager.Instance.SleepTimeoutOn();

      this.Release();
      this.Parent.PopScene();
    }

    public override void Release()
    {
      if (this.m_gui != null) {
        this.m_gui.Out();
      }
      this.reqs = null;
      this.bundle_list = null;
      LanbeTix.SingletonMonoBehaviour<AssetBundleProgress>.Instance.Swap();
      System.GC.Collect();
      UnityEngine.Resources.UnloadUnusedAssets();
    }

    public override void DoFinalize()
    {
      if (this.m_gui != null) {
        this.m_gui.Delete();
      }
    }

    private IEnumerator AsyncInit()
    {
      while (!this.m_gui.IsReady()) {
        yield return null;
      }

      this.m_pop_2.SetText(LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("T_Title", "Data_Loading_04"));
      this.m_pop_2.In();
    }

    private IEnumerator AsyncToDownLoad()
    {
      GameManager.Instance.SleepTimeoutOff(true);

      // Waits for the popup's out animation before building the list.
      while (this.m_pop_2.IsAnim()) {
        yield return null;
      }

      this.need_to_dl_names = LanbeTix.SingletonMonoBehaviour<DataCacheControler>.Instance.GetName();
      this.MakeList();

      this.m_gui.SetText00(string.Empty);
      this.m_gui.SetText01(LanbeTix.Singleton<LanbeTix.MessageManager>.Instance.GetMessage("T_Title", "Data_Loading_03"));
      this.m_gui.In();
    }

    /// <summary>
    /// Packs names into blocks in list order. Each pass scans the remaining names and takes every
    /// one whose extract length keeps the block total below 73400320, and always takes the first,
    /// so an oversized bundle gets a block of its own. Example with limit L: sizes 0.6L, 0.5L and
    /// 0.3L give the blocks {0.6L, 0.3L} and {0.5L}.
    /// </summary>
    private void MakeList()
    {
      while (this.need_to_dl_names.Count != 0) {
        List<string> tmp = new List<string>();
        int i = 0;
        string key = string.Empty;
        uint block_size = 0;
        while (this.need_to_dl_names.Count > i) {
          key = this.need_to_dl_names[i];
          if (tmp.Count == 0 || block_size + LanbeTix.SingletonMonoBehaviour<DataCacheControler>.Instance.GetExtractLength(key) < 73400320u) {
            block_size += LanbeTix.SingletonMonoBehaviour<DataCacheControler>.Instance.GetExtractLength(key);
            tmp.Add(key);
            // Removing at i without incrementing moves the next name into slot i, so only rejected
            // names advance the index.
            this.need_to_dl_names.RemoveAt(i);
          } else {
            i++;
          }
        }
        // Each pass removes at least one name, so the outer loop ends once the list is empty.
        this.dl_block_list.Add(tmp);
      }
    }
  }
}
