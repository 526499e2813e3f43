<?xml version="1.0"?>
<!-- Stand-in for Silverlight's XAML build step: writes the generated partial class of a XAML file,
     a field for each x:Name and InitializeComponent, which loads the XAML and finds the fields. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
  <xsl:output method="text" />
  <xsl:param name="uri" />
  <xsl:template match="/*">
    <xsl:value-of select="concat('namespace ', substring-before(@x:Class, '.'), '&#10;{&#10;')" />
    <xsl:value-of select="concat('    public partial class ', substring-after(@x:Class, '.'), '&#10;    {&#10;')" />
    <xsl:for-each select="//*[@x:Name]">
      <xsl:value-of select="concat('        internal System.Windows.Controls.', local-name(), ' ', @x:Name, ';&#10;')" />
    </xsl:for-each>
    <xsl:value-of select="concat('&#10;        public void InitializeComponent()&#10;        {&#10;',
      '            System.Windows.Application.LoadComponent(this, new System.Uri(&quot;', $uri, '&quot;, System.UriKind.Relative));&#10;')" />
    <xsl:for-each select="//*[@x:Name]">
      <xsl:value-of select="concat('            ', @x:Name, ' = (System.Windows.Controls.', local-name(), ')FindName(&quot;', @x:Name, '&quot;);&#10;')" />
    </xsl:for-each>
    <xsl:text>        }
    }
}
</xsl:text>
  </xsl:template>
</xsl:stylesheet>
