// Stand-in for the engine's Dropdown (UnityEngine.UI): a list of options and the index of the chosen
// one, shown in the caption. There is no pop-up list: a test picks an option by setting value.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField]
            private string m_Text;

            [SerializeField]
            private Sprite m_Image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }

            public OptionData(Sprite image)
            {
                this.image = image;
            }

            public OptionData(string text, Sprite image)
            {
                this.text = text;
                this.image = image;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }

            public Sprite image
            {
                get { return m_Image; }
                set { m_Image = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField]
        private Text m_CaptionText;

        [SerializeField]
        private Image m_CaptionImage;

        [SerializeField]
        private int m_Value;

        [SerializeField]
        private List<OptionData> m_Options = new List<OptionData>();

        [SerializeField]
        private UnityEvent<int> m_OnValueChanged = new DropdownEvent();

        protected Dropdown()
        {
        }

        public DropdownEvent onValueChanged
        {
            get { return (DropdownEvent)m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public List<OptionData> options
        {
            get { return m_Options; }
            set
            {
                m_Options = value;
                RefreshShownValue();
            }
        }

        public Text captionText
        {
            get { return m_CaptionText; }
            set
            {
                m_CaptionText = value;
                RefreshShownValue();
            }
        }

        public Image captionImage
        {
            get { return m_CaptionImage; }
            set
            {
                m_CaptionImage = value;
                RefreshShownValue();
            }
        }

        /// <summary>
        /// The chosen index. Setting a different one (clamped to the options) shows it in the
        /// caption and raises onValueChanged; with no options nothing changes.
        /// </summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0)
                {
                    return;
                }

                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        /// <summary>Removes every option; the value goes back to 0 without raising onValueChanged.</summary>
        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (var option in options)
            {
                m_Options.Add(new OptionData(option));
            }

            RefreshShownValue();
        }

        /// <summary>Shows the chosen option's text and image in the caption (empty when there is none).</summary>
        public void RefreshShownValue()
        {
            var shown = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : new OptionData();
            if (m_CaptionText != null)
            {
                m_CaptionText.text = shown.text ?? string.Empty;
            }

            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = shown.image;
                m_CaptionImage.enabled = shown.image != null;
            }
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }
    }
}
