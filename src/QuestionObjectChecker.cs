/*
 * The base for per-object validation rules. Run passes one GameObject through four concrete
 * checkers, logs each finding as a coloured console line, and returns true if any finding has
 * Error status. Subclasses implement DetectProblem to return Illegal records, and IsBlueArea is
 * the shared test for a trigger collider whose sprite has the exact drawable-area colour.
 */
using UnityEngine;

public abstract class QuestionObjectChecker
{
	#region メンバ関数

	public static bool Run(GameObject gameObject)
	{
		// New checkers are created on each call, and their order only sets the order of the log
		// lines, since the results are just OR-ed together.
		QuestionObjectChecker[] checkers = new QuestionObjectChecker[]
		{
			new CollisionLayerChecker(),
			new BlueAreaChecker(),
			new QuestionElementChecker(),
			new RigidbodySettingChecker(),
		};
		bool isError = false;

		foreach (QuestionObjectChecker checker in checkers)
		{
			QuestionObjectChecker.Illegal[] illegals = checker.DetectProblem(gameObject);

			foreach (QuestionObjectChecker.Illegal illegal in illegals)
			{
				// Debug here is the project's own global Debug class, so these lines are logged
				// only in debug builds.
				Debug.Log(illegal.GetLogMessage());
				// Once any Error is seen, isError stays true, and warnings never set it.
				isError |= (illegal.GetStatus() == QuestionObjectChecker.Status.Error);
			}
		}

		return isError;
	}

	public abstract QuestionObjectChecker.Illegal[] DetectProblem(GameObject gameObject);

	protected bool IsBlueArea(Collider2D collider)
	{
		SpriteRenderer render = collider.gameObject.GetComponent<SpriteRenderer>();
		// The comparison is made on Color32, so every channel, alpha included, must match byte for
		// byte, and a slightly different tint does not count.
		Color32 color = new Color32(0x00, 0x2C, 0x52, 0xFF);

		// Solid colliders are never blue areas, whatever their colour.
		if ((render == null) || (collider.isTrigger == false))
		{
			return false;
		}

		return ((Color32)render.color).Equals(color);
	}
	#endregion

	#region 列挙型

	public enum Status
	{
		None,
		Warning,
		Error,
	}

	#endregion

	#region クラス

	public class Illegal
	{
		private GameObject gameObject;
		private QuestionObjectChecker.Status status;
		private string message;

		public Illegal(GameObject gameObject, QuestionObjectChecker.Status status, string message)
		{
			this.gameObject = gameObject;
			this.status = status;
			this.message = message;
		}

		public GameObject GetGameObject()
		{
			return gameObject;
		}

		public QuestionObjectChecker.Status GetStatus()
		{
			return status;
		}

		public string GetMessage()
		{
			return message;
		}

		public string GetLogMessage()
		{
			return string.Format(GetFormat(), message, gameObject.name);
		}

		private string GetFormat()
		{
			// None, or any status not listed below, is shown in white.
			string color = "white";
			switch (status)
			{
				case QuestionObjectChecker.Status.Error:
					color = "red";
					break;
				case QuestionObjectChecker.Status.Warning:
					color = "yellow";
					break;
			}

			// For example, a Warning gives "<color=yellow>[Warning]{0}@{1}</color>", into which
			// GetLogMessage puts the message and the object's name.
			return string.Format("<color={0}>[{1}]", color, status.ToString()) + "{0}@{1}</color>";
		}
	}
	#endregion
}
