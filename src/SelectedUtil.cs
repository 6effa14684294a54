using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public abstract class SelectedUtil : MonoBehaviour {
	
	public static Image reticle;				// 六边形按钮（用来表示时间的一个进度条）

	protected bool selected;					// 表示当前物体被点击，被注视
	protected float selectedTime = 2f;			// 多少秒之后触发效果【进度条变满】

	// 注视触发后，需要执行的代码，由子类实现
	public abstract void Todo ();

	void Update () {
		if (selected) {
			Tween ();
		}
	}

	public void OnTarget () {

		if (this.OnTargetPrepare ()) {
			selected = true;
		}
	}

	public void OutTarget () {
		GetReticle ().fillAmount = 0;
		selected = false;
	}

	public Image GetReticle () {
		if (reticle == null) {
			reticle = GameObject.Find ("Reticle").GetComponent <Image> ();
		}
		return reticle;
	}

	// 进度条变满后调用 Todo
	private void Tween () {
		// With selectedTime 2, fillAmount grows by deltaTime/2 per frame, so it fills in about 2
		// seconds.
		GetReticle ().fillAmount += 1 / selectedTime * Time.deltaTime;

		if (GetReticle ().fillAmount >= 0.99f) {

			GetReticle ().fillAmount = 1;
			selected = false;

			Todo ();
		}
	}

	// 预处理[场景状态、游戏状态]判断
	public virtual bool OnTargetPrepare () {
		return true;
	}
}
