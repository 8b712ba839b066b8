using System.Collections.Generic;
using UnityEngine;

namespace App.Controller.Shop
{
    /// <summary>
    /// The ticker line: each message added runs across the widget of this object, from its right
    /// edge until it has left by the left edge, then the next one starts.
    /// </summary>
    public class MarkyController : MonoBehaviour
    {
        public UILabel label;
        public float speed = 100f;

        private readonly Queue<string> messages = new Queue<string>();

        public void Initialize()
        {
            messages.Clear();
            label.text = string.Empty;
        }

        public void AddMarky(string message)
        {
            messages.Enqueue(message);
        }

        private void Update()
        {
            float width = GetComponent<UIWidget>().width;
            var position = label.transform.localPosition;
            if (label.text.Length > 0 && position.x > -(width + label.printedSize.x) * 0.5f)
            {
                label.transform.localPosition = new Vector3(position.x - speed * Time.deltaTime, position.y, position.z);
            }
            else if (messages.Count > 0)
            {
                label.text = messages.Dequeue();
                label.transform.localPosition = new Vector3((width + label.printedSize.x) * 0.5f, position.y, position.z);
            }
            else
            {
                label.text = string.Empty;
            }
        }
    }
}
