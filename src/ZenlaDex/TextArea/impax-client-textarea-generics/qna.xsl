<?xml version="1.0" encoding="utf-8"?>
<!-- Shows a question-and-answer (XML) attachment as HTML: each element's name and text, nested. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/">
    <html>
      <body style="font-family: Arial; font-size: 9pt">
        <xsl:apply-templates select="*"/>
      </body>
    </html>
  </xsl:template>
  <xsl:template match="*">
    <div style="margin-left: 12px">
      <b><xsl:value-of select="local-name()"/></b>
      <xsl:if test="normalize-space(text())">: <xsl:value-of select="normalize-space(text())"/></xsl:if>
      <xsl:apply-templates select="*"/>
    </div>
  </xsl:template>
</xsl:stylesheet>
