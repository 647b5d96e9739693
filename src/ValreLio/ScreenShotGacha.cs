using UnityEngine;

namespace ValreLio
{
	/// <summary>
	/// Works over two frames per prefab in charas. One frame spawns the model and plays charaClip.
	/// The next frame renders, saves a PNG and destroys the model.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class ScreenShotGacha : MonoBehaviour
	{
	    /// <summary>
	    /// スクリーンショットの格納フォルダ
	    /// </summary>
	    public string folder = "ScreenshotFolder";

		/// <summary>
		/// スクリーンショットを撮る際に何倍にするか
		/// </summary>
		public int scale = 1;

		/// <summary>
		/// アンチエイリアスの値
		/// </summary>
		public int antiAliasValue = 8;

		/// <summary>
		/// 読み込み用プレハブパス
		/// </summary>
		const string prefabPath = "D:/Project/Jack/client/unity/jack/Assets/Download/Prefabs/Models/Chara";

	    /// <summary>
	    /// 実際の格納フォルダ
	    /// </summary>
	    string realFolder = string.Empty;

		/// <summary>
		/// モーションクリップ
		/// </summary>
		public AnimationClip charaClip;

		/// <summary>
		/// カメラ用モーションクリップ
		/// </summary>
		public AnimationClip camClip;

		/// <summary>
		/// ガチャ対象のプレハブ
		/// </summary>
		public GameObject[] charas;

		/// <summary>
		/// 選択カメラ
		/// </summary>
		Camera selCamera;

		/// <summary>
		/// スクリーンショット撮影用テクスチャ
		/// </summary>
		RenderTexture tempTex;

		/// <summary>
		/// カメラプレハブ
		/// </summary>
		GameObject cam;

		/// <summary>
		/// 画像幅
		/// </summary>
		int width;

		/// <summary>
		/// 画像高さ
		/// </summary>
		int height;

		/// <summary>
		/// 現在のガチャ数値
		/// </summary>
		int count;

		/// <summary>
		/// 現在選択している対象
		/// </summary>
		GameObject go;

		/// <summary>
		/// 左右フリップフロップ
		/// </summary>
		int flipflop = 0;

		/// <summary>
		/// モデルの切り替えと写真の撮影を行う
		/// </summary>
		void Start()
	    {
			//時差をなくすために、タイムスケールを0にする
	        Time.timeScale = 0f;

	        // 新しいフォルダ名を考慮する
	        realFolder = this.folder;
	        // Tries folder, then folder1, folder2 and so on, taking the first free name so earlier
	        // runs are kept.
	        var fno = 1;
	        while (System.IO.Directory.Exists(this.realFolder))
	        {
	            this.realFolder = this.folder + fno;
	            fno++;
	        }

	        // フォルダ作成
	        System.IO.Directory.CreateDirectory(this.realFolder);

	        // 画像のサイズを決める
			this.width = Screen.width * this.scale;
			// For example, a 1280x720 screen with scale 2 gives 2560x1440 images.
			this.height = Screen.height * this.scale;

	        // カメラの取得
	        this.selCamera = this.GetComponent<Camera>();

	        // 一時テクスチャの生成
			this.tempTex = new RenderTexture(this.width, this.height, 32);
			// RenderTexture accepts only 1, 2, 4 or 8 here.
			this.tempTex.antiAliasing = this.antiAliasValue;
          	// From here on the camera draws only into tempTex, not to the screen.
          	this.selCamera.targetTexture = this.tempTex;
			fno = 0;
	    }

	    void LateUpdate()
	    {
			// 最終更新
			if(this.count < this.charas.Length)
			{
				//時差があるため２回ごとに実施
				if(flipflop % 2 == 0)
				{
					//追加
					go = Instantiate(charas[this.count]);
					Animation anim = go.GetComponent<Animation>();
					// Only direct children are checked, so a deeper "hip" is not scaled.
					foreach(Transform t in go.transform)
					{
						if(t.name.Equals("hip"))
						{
							float scl = 0.27f;
							t.localScale = new Vector3(scl,scl,scl);
						}
					}
					
					//アニメーションの差し替えがすきでないので舞アニメーションを割り当て
						anim.AddClip(this.charaClip,this.charaClip.name);
						// Expects an Animation on the prefab root. GetComponent returns null
						// otherwise.
						anim.clip = this.charaClip;
					anim.Play();
				}
				else
				{
					//　ファイルに保存
					var fn = string.Format("{0}/{1} shot.png", this.realFolder,this.charas[this.count].name);
					// Files are named after the prefab, so two prefabs with the same name write to
					// one file.
					this.CapturePic(fn);
					Debug.Log(fn);
					// Destroyed immediately so the model is gone before the next prefab is
					// spawned.
					DestroyImmediate(go);
					
					//次のデータへ
					count++;
				}
				//フラグを変更（instantiate処理、キャプチャ処理
				flipflop++;
				
			}
			else
			{
				// Logged every frame once all prefabs are done.
				Debug.Log("Finish!");
			}
	    }

		/// <summary>
		/// ファイル保存
		/// </summary>
		/// <param name="filename">ファイル名</param>
		private void CapturePic(string filename)
		{
			// 撮影開始
			RenderTexture.active = this.tempTex;
			// Renders explicitly, so the capture shows this frame's state.
			this.selCamera.Render();

			// ファイル初期化
			Texture2D tempTex2 = new Texture2D(this.width, this.height, TextureFormat.ARGB32, false);
			// ReadPixels copies from the active RenderTexture, so it must run after the assignment
			// above.
			tempTex2.ReadPixels(new Rect(0, 0, this.width, this.height), 0, 0);
			RenderTexture.active = null;

			// 保存
			byte[] bytes = tempTex2.EncodeToPNG();
			System.IO.File.WriteAllBytes(filename, bytes);
			DestroyObject(tempTex2);
		}
    }
}
