// Example host (Unity's part, not game code): prints what the screen would show, since nothing is drawn here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The "screen" command: the player and the monsters (where, which map, what they do), the hearts
/// and the stamina bar, the fade, the zones the player stands in, then every visible NGUI label,
/// sprite and texture (path: text or name, with a colour other than white and the scale of a holder
/// scaled away from 1), and the OnGUI buttons.
/// A widget is visible when its object is active, its alpha is above 0 and its scale is not 0.
/// </summary>
public static class ScreenText
{
	/// <summary>
	/// Builds the report top to bottom into one string. AddStatus must run before AddWidgets: it
	/// fills the shared set with the heart and stamina widgets, so the generic widget list skips
	/// them.
	/// </summary>
	public static string Build()
	{
		StringBuilder text = new StringBuilder();
		text.AppendLine(string.Format(CultureInfo.InvariantCulture, "== screen: {0}, {1:0.00} s ==", Application.loadedLevelName, Time.time));

		AddCharacters(text);
		// Shared between AddStatus, which fills it, and AddWidgets, which reads it; a widget in
		// this set is never listed again as a plain widget line.
		HashSet<UIWidget> printed = new HashSet<UIWidget>();
		AddStatus(text, printed);
		AddFadeAndZones(text);
		AddWidgets(text, printed);

		if (EngineLoop.GuiButtons.Count > 0)
		{
			text.AppendLine("gui buttons: " + string.Join(", ", EngineLoop.GuiButtons));
		}
		text.AppendLine("==");
		return text.ToString();
	}

	private static void AddCharacters(StringBuilder text)
	{
		MoveChar player = MoveChar.FindPlayer();
		if (player != null)
		{
			GameObject viewFlash = FindChild(player.gameObject, "ViewGroup/ViewFlash");
			GameObject viewFlashX = FindChild(player.gameObject, "ViewGroup/ViewFlash_X");
			GameObject viewCabinet = FindChild(player.gameObject, "ViewGroup/ViewCabinet");
			// Each active view adds its name with a trailing space, and the result is trimmed.
			// With only ViewFlash_X active this gives "ViewFlash_X"; with none active the empty
			// result prints as "-".
			string view = (viewFlash != null && viewFlash.activeSelf ? "ViewFlash " : string.Empty)
				+ (viewFlashX != null && viewFlashX.activeSelf ? "ViewFlash_X " : string.Empty)
				+ (viewCabinet != null && viewCabinet.activeSelf ? "ViewCabinet" : string.Empty);
			// Facing reads the sign of the x scale: a negative value means left, while zero or
			// positive means right.
			text.AppendLine(string.Format(CultureInfo.InvariantCulture, "player: x={0:0.0} y={1:0.0} map={2} facing={3} state={4} anim={5} flashlight={6} hidden={7} view={8} boxes={9}",
				player.transform.position.x, player.transform.position.y, MapName(player.gameObject),
				player.transform.localScale.x < 0f ? "left" : "right", player.GetState(), Animation(player.gameObject),
				player.IsFlashOn() ? "on" : "off", player.IsHide() ? "yes" : "no", view.Trim().Length == 0 ? "-" : view.Trim(),
				CollisionBoxes(player.gameObject)));
		}

		foreach (MonControl monster in UnityEngine.Object.FindObjectsOfType<MonControl>())
		{
			text.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}: x={2:0.0} y={3:0.0} map={4} facing={5} mode={6} anim={7}",
				monster.IsNPC ? "npc" : "monster", monster.gameObject.name, monster.transform.position.x, monster.transform.position.y,
				MapName(monster.gameObject), monster.transform.localScale.x < 0f ? "left" : "right",
				monster.GetCurrentMode(), Animation(monster.gameObject)));
		}

		// The quest line appears only when the manager and its list exist; with no cleared quest
		// it reads "quests cleared: -".
		if (QuestManager.Instance != null && QuestManager.Instance.questList != null)
		{
			List<string> cleared = new List<string>();
			foreach (Quest quest in QuestManager.Instance.questList)
			{
				if (quest.clear)
				{
					cleared.Add(quest.questID);
				}
			}
			text.AppendLine("quests cleared: " + (cleared.Count == 0 ? "-" : string.Join(" ", cleared)));
		}

		List<string> banned = new List<string>();
		foreach (MapManager map in UnityEngine.Object.FindObjectsOfType<MapManager>())
		{
			if (map.IsMonsterAccessBanCheck())
			{
				banned.Add(map.gameObject.name);
			}
		}
		// Unlike the quest line, this line is left out entirely when no map bans monsters.
		if (banned.Count > 0)
		{
			text.AppendLine("maps closed to monsters: " + string.Join(", ", banned));
		}
	}

	/// <summary>
	/// Hearts (the LifeManager's row) and the stamina bar; their widgets are not listed again.
	/// </summary>
	private static void AddStatus(StringBuilder text, HashSet<UIWidget> printed)
	{
		LifeManager lifeManager = UnityEngine.Object.FindObjectOfType<LifeManager>();
		if (lifeManager != null)
		{
			// Passing true includes inactive children, so a hidden heart is still kept out of the
			// generic widget list.
			foreach (UIWidget widget in lifeManager.GetComponentsInChildren<UIWidget>(true))
			{
				printed.Add(widget);
			}

			// Read by reflection; a missing field gives null and only the count line "hearts: 0
			// []" is printed.
			ArrayList hearts = (ArrayList)PrivateField(lifeManager, "m_LifeList");
			List<string> shown = new List<string>();
			if (hearts != null)
			{
				foreach (GameObject heart in hearts)
				{
					UISprite sprite = heart == null ? null : heart.GetComponentInChildren<UISprite>(true);
					if (sprite != null && IsVisible(sprite))
					{
						// A fading heart shows its alpha, so a sprite at alpha 0.5 prints as its
						// name followed by "(0.50)". From 0.99 up, only the name is printed.
						shown.Add(sprite.spriteName + (sprite.alpha < 0.99f ? string.Format(CultureInfo.InvariantCulture, "({0:0.00})", sprite.alpha) : string.Empty));
					}
				}
			}
			// The count is the number of visible hearts, not the length of the list.
			text.AppendLine(string.Format("hearts: {0} [{1}]", shown.Count, string.Join(" ", shown)));
		}

		SteminaManager steminaManager = UnityEngine.Object.FindObjectOfType<SteminaManager>();
		if (steminaManager != null)
		{
			// The bar is marked as printed only when the field was found and set.
			UISprite bar = (UISprite)PrivateField(steminaManager, "spriteBar");
			if (bar != null)
			{
				printed.Add(bar);
				text.AppendLine(string.Format(CultureInfo.InvariantCulture, "stamina bar: {0:0.00} {1}", bar.fillAmount, ColorName(bar.color)));
			}
		}
	}

	private static void AddFadeAndZones(StringBuilder text)
	{
		if (Camera2DFollow.Instance != null)
		{
			MeshRenderer blackWindow = (MeshRenderer)PrivateField(Camera2DFollow.Instance, "blackWindow");
			// The fade is reported only while the black window is active in the hierarchy; its
			// value is the material's alpha.
			if (blackWindow != null && blackWindow.gameObject.activeInHierarchy)
			{
				text.AppendLine(string.Format(CultureInfo.InvariantCulture, "fade: black {0:0.00}", blackWindow.material.color.a));
			}
		}

		MoveChar player = MoveChar.FindPlayer();
		// Zones are found through the player's CharacterController bounds. Without a player or a
		// controller the method ends after the fade line.
		CharacterController body = player == null ? null : player.GetComponent<CharacterController>();
		if (body == null)
		{
			return;
		}

		foreach (EventNavigator navigator in UnityEngine.Object.FindObjectsOfType<EventNavigator>())
		{
			BoxCollider box = navigator.GetComponent<BoxCollider>();
			// A disabled box never counts. Intersects compares world-space axis-aligned boxes, so
			// touching edges also count.
			if (box != null && box.enabled && box.bounds.Intersects(body.bounds))
			{
				text.AppendLine(string.Format("zone: {0} ({1})", navigator.gameObject.name, navigator.eventNaviType));
			}
		}
	}

	private static void AddWidgets(StringBuilder text, HashSet<UIWidget> printed)
	{
		List<UIWidget> visible = new List<UIWidget>();
		// Widgets are collected first and printed afterwards, because PointedAt needs the full
		// visible set to find a target. WidgetLine returning null drops labels without text,
		// sprites without a name and other widget types.
		foreach (GameObject go in EngineLoop.Objects)
		{
			if (go.activeInHierarchy == false)
			{
				continue;
			}

			foreach (UIWidget widget in go.GetComponents<UIWidget>())
			{
				if (printed.Contains(widget) == false && IsVisible(widget) && WidgetLine(widget) != null)
				{
					visible.Add(widget);
				}
			}
		}

		foreach (UIWidget widget in visible)
		{
			text.AppendLine(WidgetLine(widget) + PointedAt(widget, visible));
		}
	}

	/// <summary>
	/// A selection cursor, arrow or marker is shown next to what it points at: the nearest other
	/// visible widget (not its own parent or child).
	/// </summary>
	private static string PointedAt(UIWidget pointer, List<UIWidget> visible)
	{
		string name = pointer.gameObject.name;
		// Only these three object names get a pointed-at suffix; every other widget returns an
		// empty string.
		if (name != "Cursor" && name != "SelectArrow" && name != "PlayerMarker")
		{
			return string.Empty;
		}

		Vector3 position = pointer.transform.position;
		UIWidget nearest = null;
		float nearestDistance = float.MaxValue;
		foreach (UIWidget widget in visible)
		{
			Transform other = widget.transform;
			// The pointer's own object, its descendants and its ancestors are skipped, so a cursor
			// is never matched to its own parts or its holder.
			if (other == pointer.transform || other.IsChildOf(pointer.transform) || pointer.transform.IsChildOf(other))
			{
				continue;
			}

			float offsetX = other.position.x - position.x;
			float offsetY = other.position.y - position.y;
			// Squared distance in x and y only, ignoring z; skipping the square root keeps the
			// same ordering. Offsets of 3 and 4 give 25. On equal distances the earlier widget in
			// the list wins.
			float distance = offsetX * offsetX + offsetY * offsetY;
			if (distance < nearestDistance)
			{
				nearestDistance = distance;
				nearest = widget;
			}
		}

		return nearest == null ? string.Empty : " (at " + PathOf(nearest.gameObject) + ")";
	}

	private static string WidgetLine(UIWidget widget)
	{
		string colour = ColorName(widget.color);
		string suffix = (colour == "white" ? string.Empty : " [" + colour + "]");
		// Holders scaled away from 1 (a selected save slot, a tween) show their scale; a widget's own scale is its size,
		// a mirrored holder only faces the other way.
		float holderScale = 1f;
		for (Transform holder = widget.transform.parent; holder != null; holder = holder.parent)
		{
			// Only non-widget holders multiply in, using the absolute x scale. A holder at 1.2
			// inside a holder at -1 gives 1.2 and prints " (scale 1.2)".
			holderScale *= holder.GetComponent<UIWidget>() == null ? Mathf.Abs(holder.localScale.x) : 1f;
		}
		// The 0.001 tolerance keeps float rounding, such as 0.9999, from printing a scale.
		if (Mathf.Abs(holderScale - 1f) > 0.001f)
		{
			suffix += string.Format(CultureInfo.InvariantCulture, " (scale {0:0.##})", holderScale);
		}
		Vector3 scale = widget.transform.localScale;
		UILabel label = widget as UILabel;
		if (label != null)
		{
			if (string.IsNullOrEmpty(label.text))
			{
				return null;
			}
			// Only localized labels report their own scale, and only its x value is printed.
			if (widget.GetComponent<LocalizationLabel>() != null && (scale.x != 1f || scale.y != 1f))
			{
				suffix += string.Format(CultureInfo.InvariantCulture, " (size {0:0.##})", scale.x);
			}
			// Carriage returns are dropped and newlines become " / ", so "A\r\nB" prints as "A /
			// B".
			return "label " + PathOf(widget.gameObject) + ": \"" + label.text.Replace("\r", string.Empty).Replace("\n", " / ") + "\"" + suffix;
		}

		UISprite sprite = widget as UISprite;
		if (sprite != null)
		{
			if (string.IsNullOrEmpty(sprite.spriteName))
			{
				return null;
			}
			// A partly filled sprite shows its fill; at exactly 1 nothing is added.
			if (sprite.fillAmount < 1f)
			{
				suffix += string.Format(CultureInfo.InvariantCulture, " (fill {0:0.00})", sprite.fillAmount);
			}
			return "sprite " + PathOf(widget.gameObject) + ": " + sprite.spriteName + suffix;
		}

		UITexture texture = widget as UITexture;
		if (texture != null)
		{
			// A texture without a mainTexture is still listed, as "(none)".
			return "texture " + PathOf(widget.gameObject) + ": " + (texture.mainTexture == null ? "(none)" : texture.mainTexture.name) + suffix;
		}
		return null;
	}

	private static bool IsVisible(UIWidget widget)
	{
		// The alpha threshold here is 0.01, not 0. lossyScale is the world scale, so a zero x or y
		// scale on any holder hides the widget.
		if (widget.gameObject.activeInHierarchy == false || widget.enabled == false || widget.alpha <= 0.01f)
		{
			return false;
		}
		Vector3 scale = widget.transform.lossyScale;
		return scale.x != 0f && scale.y != 0f;
	}

	private static string ColorName(Color color)
	{
		// Checks run in order and the first match wins, each channel within 0.02; alpha is
		// ignored. For example (0.51, 0.49, 0.5) names "gray", while (0.3, 0.3, 0.3) falls through
		// to "rgb 0.30 0.30 0.30".
		if (Near(color, 1f, 1f, 1f))
		{
			return "white";
		}
		if (Near(color, 0.5f, 0.5f, 0.5f))
		{
			return "gray";
		}
		if (Near(color, 36f / 255f, 36f / 255f, 36f / 255f))
		{
			return "dark gray";
		}
		if (Near(color, 1f, 0f, 0f))
		{
			return "red";
		}
		if (Near(color, 1f, 0.6f, 0f))
		{
			return "orange";
		}
		if (Near(color, 0f, 0f, 0f))
		{
			return "black";
		}
		return string.Format(CultureInfo.InvariantCulture, "rgb {0:0.00} {1:0.00} {2:0.00}", color.r, color.g, color.b);
	}

	private static bool Near(Color color, float r, float g, float b)
	{
		return Math.Abs(color.r - r) < 0.02f && Math.Abs(color.g - g) < 0.02f && Math.Abs(color.b - b) < 0.02f;
	}

	private static string MapName(GameObject character)
	{
		MapCheckManager mapCheck = character.GetComponentInChildren<MapCheckManager>(true);
		// Inactive children are searched too; a missing checker or an empty map name prints "-".
		return mapCheck == null || string.IsNullOrEmpty(mapCheck.currentMapName) ? "-" : mapCheck.currentMapName;
	}

	private static string Animation(GameObject character)
	{
		GroupAnimator animator = character.GetComponent<GroupAnimator>();
		// GetAnimation is called twice, once for the empty test and once for the value.
		return animator == null || string.IsNullOrEmpty(animator.GetAnimation()) ? "-" : animator.GetAnimation();
	}

	// The player's collision boxes that are on (what a monster can sense).
	private static string CollisionBoxes(GameObject player)
	{
		List<string> boxes = new List<string>();
		// Without includeInactive, boxes on inactive objects are left out; the names are joined
		// with commas and no spaces.
		foreach (CharCollision collision in player.GetComponentsInChildren<CharCollision>())
		{
			boxes.Add(collision.gameObject.name);
		}
		return boxes.Count == 0 ? "-" : string.Join(",", boxes);
	}

	private static GameObject FindChild(GameObject go, string path)
	{
		// The path is relative to the given object and uses slashes; any missing step gives null.
		Transform child = go.transform.Find(path);
		return child == null ? null : child.gameObject;
	}

	private static string PathOf(GameObject go)
	{
		string path = go.name;
		// Prepends each ancestor, so "Label" under "Button" under "Root" becomes
		// "Root/Button/Label".
		for (Transform parent = go.transform.parent; parent != null; parent = parent.parent)
		{
			path = parent.name + "/" + path;
		}
		return path;
	}

	// The host reads what the widgets of a manager show; these are the game's private fields.
	private static object PrivateField(object target, string name)
	{
		// Searches instance fields of the runtime type, public or not; private fields declared on
		// a base class are not found. The callers then treat the null result as absent.
		FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		return field == null ? null : field.GetValue(target);
	}
}
