using UnityEngine;
using UnityEngine.UI;

public class RoomSizeSlider : MonoBehaviour
{

    Slider slider;

    [SerializeField]
    Text roomDisplayValue;

    // Use this for initialization
    void Start()
    {
        slider = GetComponent<Slider>();
    }

    // Update is called once per frame
    void Update()
    {
        //count up by 2s because players cannot vote for a room with 1 or 3 players as it will result in an uneven split
        roomDisplayValue.text = (slider.value * 2).ToString();
        // The value is truncated to int before doubling. For example, a slider value of 3 sets
        // MIN_PLAYERS to 6, and it is rewritten every frame.
        GameManager.MIN_PLAYERS = (int)slider.value * 2;
    }
}
