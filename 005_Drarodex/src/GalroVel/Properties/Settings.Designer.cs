namespace GalroVel.Properties {
    internal sealed class Settings {
        
        public short _Brightness = 0;
        
        public short _Contrast = 0;
        
        public short _Shadow = 0;
        
        public short _Left = 0;
        
        public short _Top = 0;
        
        public int _RotateImage = 0;
        
        public short _Resolution = 400;
        
        public short _Gamma = 10;
        
        public short _Highlight = 255;
        
        public short _Right = 217;
        
        public short _Bottom = 362;
        
        public bool _TrimOutside = true;
        
        public int _ImageFileFormat = 4;
        
        public int _JpegQuality = 80;
        
        public int _BitColor = 1;
        
        public bool _AutomaticedSkew = true;
        
        public short Resolution {
            get { return _Resolution; }
            set { _Resolution = value; }
        }
        
        public short Brightness {
            get { return _Brightness; }
            set { _Brightness = value; }
        }
        
        public short Contrast {
            get { return _Contrast; }
            set { _Contrast = value; }
        }
        
        public short Gamma {
            get { return _Gamma; }
            set { _Gamma = value; }
        }
        
        public short Highlight {
            get { return _Highlight; }
            set { _Highlight = value; }
        }
        
        public short Shadow {
            get { return _Shadow; }
            set { _Shadow = value; }
        }
        
        public short Left {
            get { return _Left; }
            set { _Left = value; }
        }
        
        public short Top {
            get { return _Top; }
            set { _Top = value; }
        }
        
        public short Right {
            get { return _Right; }
            set { _Right = value; }
        }
        
        public short Bottom {
            get { return _Bottom; }
            set { _Bottom = value; }
        }
        
        public int RotateImage {
            get { return _RotateImage; }
            set { _RotateImage = value; }
        }
        
        public bool TrimOutside {
            get { return _TrimOutside; }
            set { _TrimOutside = value; }
        }
        
        public int ImageFileFormat {
            get { return _ImageFileFormat; }
            set { _ImageFileFormat = value; }
        }
        
        public int JpegQuality {
            get { return _JpegQuality; }
            set { _JpegQuality = value; }
        }
        
        public int BitColor {
            get { return _BitColor; }
            set { _BitColor = value; }
        }
        
        public bool AutomaticedSkew {
            get { return _AutomaticedSkew; }
            set { _AutomaticedSkew = value; }
        }
    }
}
