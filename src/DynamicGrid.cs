/*
 * Resizes the GridLayoutGroup's cells so its children split the rect into rows and columns,
 * recalculated whenever the children change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
[RequireComponent(typeof(RectTransform))]
public class DynamicGrid : MonoBehaviour
{
	public int col;
	public int row;
	private GridLayoutGroup _gridLayout;
	private RectTransform _transform;

	private int _rows;
	private int _cols;

	private void UpdateGrid()
	{
		if (_gridLayout == null)
			_gridLayout = GetComponent<GridLayoutGroup>();

		if (_transform == null)
			_transform = GetComponent<RectTransform>();

		// One child is left out of the count.
		int children = _transform.childCount - 1;

		// A non-positive row or col is derived by ceiling division. For example 7 children with
		// col 3 give 2 + 1 = 3 rows. At least one of row and col must be positive.
		_rows = this.row <= 0 ? (children / this.col + (children % this.col <= 0 ? 0 : 1)) : this.row;
		_cols = this.col <= 0 ? (children / this.row + (children % this.row <= 0 ? 0 : 1)) : this.col;

		_gridLayout.cellSize = new Vector2(_transform.rect.width / _cols, _transform.rect.height / _rows);
	}

	private void OnTransformChildrenChanged()
	{
		this.UpdateGrid();
	}
}
