using UnityEngine;

/// <summary>
/// MonoBehaviourを継承したクラスをシングルトンにするクラス
/// DontDestroyOnLoadはしない
/// </summary>
public class SingletonMonoBehaviour<T>: MonoBehaviour
	where T : Component
{
	/// <summary>
	/// クラスのインスタンス
	/// </summary>
	private static T _instance;

	/// <summary>
	/// クラスのインスタンスを取得する。
	/// </summary>
	public static T Instance
	{
		get
		{
			// Also catches a destroyed instance, since Unity compares destroyed objects equal to
			// null. Returns null when no T exists in the scene.
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}

			return _instance;
		}
	}

	/// <summary>
	/// Awake処理をオーバーライド
	/// 必ずオーバーライド先でbase.Awake()を実行すること。
	/// </summary>
	protected virtual void Awake()
	{
		// The most recently woken instance wins, so a second T replaces the first.
		_instance = this as T;
	}

	/// <summary>
	/// インスタンスを登録する。
	///コンストラクタで定義できない為外部から実行する。
	/// </summary>
	protected void SetInstance()
	{
		_instance = this as T;
	}
	
	/// <summary>
	/// 終了処理をオーバーライド
	/// 必要がなければオーバーライドする必要はない。
	/// </summary>
	protected virtual void OnDestroy()
	{
		// Clears the static reference even when the destroyed object is not the registered one.
		// The next Instance access searches the scene again.
		if (_instance)
		{
			_instance = null;
		}
	}
}
